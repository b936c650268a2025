/*
 * Base fragment for screens that need a signed-in user. When the application holds no user, it
 * opens SigninSignupActivity with "reload" set and finishes the host activity.
 */
using Android.Content;
using Android.OS;

namespace cyvelin
{
	public class autorizedfragment : customfragment
	{
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			if (((Aplicacion)Activity.Application).getUser () == null) {
				Intent intent = new Intent (Activity, typeof(SigninSignupActivity));
				intent.PutExtra ("reload", true);
				StartActivity (intent);
				Activity.Finish ();
			}
		}
	}
}
