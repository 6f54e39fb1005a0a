#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Interfaces
{
	/// <summary>
	/// Интерфейс, от которого должны наследоваться объекты, способные бахнуться в жидкость
	/// </summary>
	public interface IReactWithWater
	{
		/// <summary>
		/// Метод, который вызывается когда объект с этим интерфейсом бахается в жидкость
		/// </summary>
		/// <returns>true, если наш объект удаляется</returns>
		bool OnReactWithWater();
	}
}
