/*
 * Reads configuration strings from the app's string resources through the global application
 * context, so no activity is needed. Each call fetches the value again; nothing is cached.
 */
namespace cyvelin
{
	public class FromWhere
	{
		public string TypeOfRun {
			get { return Android.App.Application.Context.Resources.GetString (Resource.String.typeofrun); }
		}

		public string DomainConnect ()
		{
			return Android.App.Application.Context.Resources.GetString (Resource.String.domain);
		}

		public string SmsGateway ()
		{
			return Android.App.Application.Context.Resources.GetString (Resource.String.smsgateway);
		}

		public string conektaKey ()
		{
			return Android.App.Application.Context.Resources.GetString (Resource.String.conektakey);
		}
	}
}
