/*
 * Opens the app's SQLite file in the personal folder and declares its four tables: a user row,
 * cached events, tickets, and a link table from events to tickets. Each call to InitilizeDb gives
 * a new connection; the callers in this code wrap it in using so it is closed. The row classes are
 * plain sqlite-net types mapped by property name.
 */
using System;
using System.IO;
using SQLite;

namespace DbConnect
{
	public class DbConnect
	{
		public SQLiteConnection InitilizeDb ()
		{
			var path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "cyvelin.db3");
			// CreateTable runs on every open. sqlite-net creates a missing table and adds new
			// columns to an existing one, so opening also brings an older file up to these
			// classes.
			var db = new SQLiteConnection (path);
			db.CreateTable<UserTable> ();
			db.CreateTable<EventTable> ();
			db.CreateTable<TicketTable> ();
			db.CreateTable<EventTicketTable> ();
			return db;
		}
	}

	/// <summary>
	/// Holds the signed-in user. Code reads and updates it only as the row with Id 1.
	/// </summary>
	public class UserTable
	{
		/// <summary>
		/// Id is not auto-incremented, so an insert must set it.
		/// </summary>
		[PrimaryKey]
		public int Id { get; set; }
		public int UserId { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string Email { get; set; }
		public string cellPhone { get; set; }
		public string Gender { get; set; }
		public DateTime Birthdate { get; set; }
		public string City { get; set; }
		public int CityId { get; set; }
		public string Description { get; set; }
		public string AccountType { get; set; }

		/// <summary>What the Password column keeps: a salted PBKDF2 hash, never the password itself.</summary>
		public static string HashPassword (string password)
		{
			byte[] salt = System.Security.Cryptography.RandomNumberGenerator.GetBytes (16);
			byte[] hash = System.Security.Cryptography.Rfc2898DeriveBytes.Pbkdf2 (password, salt, 100000, System.Security.Cryptography.HashAlgorithmName.SHA256, 32);
			// The stored text is the base64 salt, a colon, then the base64 hash. A 16-byte salt
			// gives 24 characters and the 32-byte hash 44, so the whole string is 69 characters.
			// Because each call draws a new salt, hashing the same password twice gives different
			// strings; checking a password means splitting at the colon and rerunning PBKDF2 with
			// the stored salt.
			return Convert.ToBase64String (salt) + ":" + Convert.ToBase64String (hash);
		}
	}

	[Table ("Event")]
	public class EventTable
	{
		[PrimaryKey]
		public int eventDetailId { get; set; }
		public string eventName { get; set; }
		public string eventDate { get; set; }
		public string venueName { get; set; }
		public string eventCity { get; set; }
	}

	[Table ("Ticket")]
	public class TicketTable
	{
		/// <summary>
		/// Ticket ids are strings, and they match ticketid in EventTickets.
		/// </summary>
		[PrimaryKey]
		public string id { get; set; }
		public string priceDetails { get; set; }
		public string status { get; set; }
		public string totalPrice { get; set; }
		public string type { get; set; }
		public string promoCode { get; set; }
		public string eventName { get; set; }
		public string venueName { get; set; }
		public string eventDate { get; set; }
		public string qrCode { get; set; }
		public string buyDate { get; set; }
		public string tc { get; set; }
		public string conektaId { get; set; }
		public long statusTime { get; set; }
		public string html { get; set; }
	}

	/// <summary>
	/// EventTickets has no primary key, so sqlite-net cannot Update or Delete its rows by object,
	/// and the same event and ticket pair can be inserted twice.
	/// </summary>
	[Table ("EventTickets")]
	public class EventTicketTable
	{
		public int eventid { get; set; }
		public string ticketid { get; set; }
	}
}
