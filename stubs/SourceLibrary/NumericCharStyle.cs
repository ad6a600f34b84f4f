// Small replacement for SourceLibrary's NumericCharStyle, written from how P3Tools uses it;
// not the original library. Normal: a numeric editor takes digits and a sign.
namespace SourceLibrary.Windows.Forms
{
	public enum NumericCharStyle
	{
		Normal
	}
}
