/*
 * Three values, with Unknown first so it is the zero default.
 */
namespace IxroLix
{
	public enum PlayerGender
	{
		Unknown,
		Male,
		Female
	}
}
