/*
 * Reuses ticketsHelpDialog's close-button dialog with the credit-card banner layout in place of
 * the help layout.
 */
using Android.App;

namespace cyvelin
{
	public class aceptedcards_dialog : ticketsHelpDialog
	{
		public aceptedcards_dialog (Activity context) : base (context, Resource.Layout.ceditcardsbannerDialog)
		{
		}
	}
}
