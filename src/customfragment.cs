/*
 * Fragment base class with two public flags and a GAService instance that subclasses can use. Its
 * connectivity check asks ConnectionHelper whether the host activity has a network. If it has
 * none, the content frame is replaced with a not-connected screen showing a fixed message.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;



namespace cyvelin
{
    public class customfragment : Android.App.Fragment
    {
        public bool done;
        public bool pause;
        public GAService GAS = new GAService();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public void checkConnectivity()
        {
            if (!ConnectionHelper.isConnectedOrConnecting(this.Activity))
            {
                notconnected_fragment thisone = new notconnected_fragment();
                thisone.textmessage = "Problemas con la red, inténtelo más tarde.";
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Replace(Resource.Id.content_frame, thisone);
                // The current fragment's class name becomes the back-stack entry name, so Back
                // removes the not-connected screen and restores this fragment.
                ft.AddToBackStack(this.Class.Name);
                ft.Commit();
            }
        }
    }
}
