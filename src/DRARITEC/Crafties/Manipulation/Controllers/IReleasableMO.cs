#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Controllers
{
	/// <summary>
	/// Release returns nothing, so any refusal has to be signalled through CanBeReleased.
	/// </summary>
	public interface IReleasableMO
	{
		/// <summary>
		/// Проверяет, можно ли высвободить объект из слота
		/// </summary>
		bool CanBeReleased();

		/// <summary>
		/// Высвобождает объект из слота
		/// </summary>
		void Release();
	}

}
