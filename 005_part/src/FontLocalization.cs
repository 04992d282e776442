/*
 * Holds the LocalizedFonts asset that LocalizedTextToUISys reads on each update, in edit mode too.
 */
using UnityEngine;

[ExecuteAlways]
public class FontLocalization : AutoSystemData<FontLocalization>
{
	public LocalizedFonts fonts;
}
