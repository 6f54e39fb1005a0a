/*
 * Five operations, Set through Divide, numbered zero to four.
 */
namespace ParadoxNotion
{
	public enum OperationMethod
	{
		Set,
		Add,
		Subtract,
		Multiply,
		Divide
	}
}
