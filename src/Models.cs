/*
 * Plain data classes for JSON results, list rows and dialog results; none holds logic beyond a
 * constructor.
 */
using System.Collections.Generic;

namespace cyvelin
{
	public class EventListItemModel
	{
		public int DetailId { get; set; }
		public string Name { get; set; }
		public string EventDateTime { get; set; }
		public string Image { get; set; }
	}

	public class BelverixRestResult
	{
		public bool success { get; set; }
		public string message { get; set; }
		public string debug { get; set; }
	}

	/// <summary>
	/// Differs from BelverixRestResult by carrying user_id instead of debug.
	/// </summary>
	public class JsonResult
	{
		public bool success { get; set; }
		public string message { get; set; }
		public int user_id { get; set; }
	}

	public class alert
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public bool RValue { get; set; }
	}

	/// <summary>
	/// Adds nothing to CityModel; it carries the same Id and Name.
	/// </summary>
	public class CityItemList : CityModel
	{
	}

	public class numpickerresult
	{
		public bool Boolean { get; set; }
		public string Date { get; set; }
	}

	public class CityModel
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}

	/// <summary>
	/// With no parameterless constructor, Newtonsoft deserializes this through the two-argument
	/// constructor, matching id and name to the JSON fields.
	/// </summary>
	public class CategoryModel
	{
		public int Id { get; set; }
		public string Name { get; set; }

		public CategoryModel (int id, string name)
		{
			Id = id;
			Name = name;
		}
	}

	public class categoryItem
	{
		public int id { get; set; }
		public int image { get; set; }

		public categoryItem (int id, int image)
		{
			this.id = id;
			this.image = image;
		}
	}

	/// <summary>
	/// Pairs one city with the list of its categories.
	/// </summary>
	public class CityCategoriestModel
	{
		public CityModel City { get; set; }
		public List<CategoryModel> CatList { get; set; }
	}
}
