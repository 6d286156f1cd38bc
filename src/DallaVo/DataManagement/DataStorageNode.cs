using System;
namespace DallaVo.DataManagement
{
	/// <summary>
	/// Data read from a sheet; the concrete type names its sheet with the Sheet attribute.
	/// </summary>
	public abstract class DataStorageNode
	{
		[AttributeUsage(AttributeTargets.Class)]
		public class SheetAttribute : Attribute
		{
			public readonly string name;

			public SheetAttribute(string name)
			{
				this.name = name;
			}
		}
	}
}
