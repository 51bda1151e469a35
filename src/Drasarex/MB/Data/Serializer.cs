using FullSerializer;

namespace Drasarex.MB.Data
{
	/// <summary>
	///   A simple object serializer that uses the FullSerializer library.
	/// </summary>
	public static class Serializer
	{
		/// <summary>
		/// One serializer instance is shared by all calls.
		/// </summary>
		private static readonly fsSerializer _serializer = new fsSerializer();

		public static string Serialize(System.Type type, object value)
		{
			// serialize the data
			fsData data;
			// Failure or warnings are asserted, not returned to the caller.
			_serializer.TrySerialize(type, value, out data).AssertSuccessWithoutWarnings();
			// Compressed JSON has no whitespace, keeping stored saves small.
			return fsJsonPrinter.CompressedJson(data);
		}

		public static object Deserialize(System.Type type, string serializedState)
		{
			// step 1: parse the JSON data
			fsData data = fsJsonParser.Parse(serializedState);

			// step 2: deserialize the data
			object deserialized = null;
			// Starts from null, so the serializer creates a new instance of type.
			_serializer.TryDeserialize(data, type, ref deserialized).AssertSuccessWithoutWarnings();

			return deserialized;
		}
	}

}
