/*
 * Names four input modes with fixed integer values 0 to 3.
 */
namespace TPPenUT
{
	public enum InputMode
	{
		Standard = 0,
		Pen = 1,
		Handwriting = 2,
		PenDigitizer = 3,
	}
}
