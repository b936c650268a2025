/*
 * Wraps one number and converts it either from dp to pixels or to a price string in Mexican
 * format.
 */
using System.Globalization;
using Android.Content;

namespace cyvelin
{
	public class ConvertTo
	{
		Context context;
		double number;

		public ConvertTo (Context ctx, double n)
		{
			context = ctx;
			number = n;
		}

		public int Pixels ()
		{
			// Adding 0.5 before the int cast rounds to the nearest pixel: 3 dp at density 1.5 is
			// 4.5, plus 0.5 gives 5.
			return (int)(number * context.Resources.DisplayMetrics.Density + 0.5);
		}

		public string stringcost ()
		{
			// Exactly zero shows "Gratis". Any other value uses the es-MX currency format, so 150
			// becomes "$150.00".
			if (number == 0)
				return "Gratis";
			return number.ToString ("C", new CultureInfo ("es-MX"));
		}
	}
}
