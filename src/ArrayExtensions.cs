public static class ArrayExtensions {

	/// <summary>
	/// A random element. The array must not be empty.
	/// </summary>
	public static T Random<T>(this T[] array) {
		return array[UnityEngine.Random.Range(0, array.Length)];
	}
}
