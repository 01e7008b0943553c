/*
 * Turns an item type code into its Hungarian display name for kontirdataprovider.
 */
using System;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
	// Moved here from dataprovider.cs, since kontirdataprovider.Pdflistafejlec.cs calls it too.
	public partial class kontirdataprovider
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string Teteltipus2String(short tip)
		{
			// Only codes 0 to 3 have names. Any other code, negative ones included, yields an
			// empty string rather than an error.
			switch (tip) {
				case 0:
					return "Teendő";
				case 1:
					return "Készletel";
				case 2:
					return "Lekötés";
				case 3:
					return "Lekötött készletel";
				default:
					return String.Empty;
			}
		}
	}
}
