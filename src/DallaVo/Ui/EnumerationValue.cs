using System;
namespace DallaVo.Ui
{
	/// <summary>
	/// A serialized value of T that refers to a shared value node.
	/// </summary>
	[Serializable]
	public abstract class EnumerationValue<T>
	{
		protected abstract UiDataStorageNodeValue<T> Reference { get; }

		/// <summary>
		/// Points the reference at its replacement in referenceMap, if the map holds one.
		/// </summary>
		public abstract void RemapReference(ReferenceMap referenceMap);
	}
}
