#region Using

using System;
using System.IO;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

#endregion

namespace LorroTia.SelneRel.Reporting
{
	/// <summary>
	///   Provides methods to serialize objects to a binary file.
	/// </summary>
 	public static class BinarySerializer
	{
		/// <summary>
		/// Logs under the Serializer type, not under BinarySerializer.
		/// </summary>
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(Serializer));

		#region Serialize

		/// <summary>
		///   Serializes an object to a <see cref="Byte"/> array using a stream.
		/// </summary>
		/// <param name="objectToSerialize"><see cref="Object"/> instance that should be serialized.</param>
		/// <param name="binder">An instance of <see cref="System.Runtime.Serialization.SerializationBinder"/> to determine the assembly to load.
		///		If this instance is <c>null</c>, the standard-binder will be used.</param>
		/// <returns>Serialized <see cref="Byte"/> array of the object instance.</returns>
		/// <remarks>
		///   To deserialize the array again, use the <see cref="DeserializeBinary{T}(byte[],System.Runtime.Serialization.SerializationBinder)"/> method.
		///   <para>
		///     You can pass a custom binder to the <see cref="System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>. As an example of such a custom binder,
		///     see the <see cref="T:LorroTia.EvriVia.UtilitiesStandard.Serialization.LoadedAssembliesBinder"/> class.
		///   </para>
		/// </remarks>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="objectToSerialize"/> is <c>null</c>.</exception>
		/// <seealso cref="T:System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>
		/// <seealso cref="System.Runtime.Serialization.SerializationBinder"/>
		/// <seealso cref="T:LorroTia.EvriVia.UtilitiesStandard.Serialization.LoadedAssembliesBinder"/>
		public static byte[] SerializeBinary(object objectToSerialize, System.Runtime.Serialization.SerializationBinder binder)
		{
			if(objectToSerialize == null)
			{
				throw new ArgumentNullException(nameof(objectToSerialize));
			}

			// BinaryFormatter writes the whole object graph, so every referenced type must be
			// marked [Serializable] or serialization throws.
			using(MemoryStream ms = new MemoryStream())
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

				// A null binder keeps the formatter's default type resolution.
				if(binder != null)
				{
					bf.Binder = binder;
				}

				bf.Serialize(ms, objectToSerialize);

				return ms.ToArray();
			}
		}

		/// <summary>
		///   Serializes an object to a <see cref="Byte"/> array using a stream.
		/// </summary>
		/// <param name="objectToSerialize"><see cref="Object"/> instance that should be serialized.</param>
		/// <returns>Serialized <see cref="Byte"/> array of the object instance.</returns>
		/// <remarks>
		///   To deserialize the array again, use the <see cref="DeserializeBinary{T}(byte[])"/> method.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="objectToSerialize"/> is <c>null</c>.</exception>
		/// <seealso cref="T:System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>
		public static byte[] SerializeBinary(object objectToSerialize)
		{
			return SerializeBinary(objectToSerialize, null);
		}

		#endregion

		#region Deserialize

		/// <summary>
		///   Deserializes an object from a <see cref="Byte"/> array using a stream.
		/// </summary>
		/// <param name="streamBytes">
		///   The <see cref="Stream"/> containing the object data.
		/// </param>
		/// <param name="binder">An instance of <see cref="System.Runtime.Serialization.SerializationBinder"/> to tell the <see cref="T:System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>
		///   which assembly should be loaded.
		/// </param>
		/// <typeparam name="T">Class type of which the serialized instances are.</typeparam>
		/// <returns>Deserialized instance of class <typeparamref name="T"/>.</returns>
		/// <remarks>
		///   To serialize an object use the <see cref="SerializeBinary(object,System.Runtime.Serialization.SerializationBinder)"/> method.
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///   Thrown if <paramref name="streamBytes"/> is <c>null</c>.
		/// </exception>
		/// <seealso cref="T:System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>
		/// <seealso cref="System.Runtime.Serialization.SerializationBinder"/>
		public static T DeserializeBinary<T>(byte[] streamBytes, System.Runtime.Serialization.SerializationBinder binder)
		{
			if(streamBytes == null)
			{
				throw new ArgumentNullException(nameof(streamBytes));
			}

			// The binder controls which types can be resolved; it must resolve every type in the
			// stream, or Deserialize throws.
			using(MemoryStream ms = new MemoryStream(streamBytes))
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

				if(binder != null)
				{
					bf.Binder = binder;
				}

				// A cast to the wrong T throws InvalidCastException after the whole graph has
				// already been deserialized.
				return (T)bf.Deserialize(ms);
			}
		}

		/// <summary>
		///   Deserializes an object from a <see cref="Byte"/> array using a stream.
		/// </summary>
		/// <param name="streamBytes">
		///   The <see cref="Stream"/> containing the object data.
		/// </param>
		/// <typeparam name="T">Class type of which the serialized instances are.</typeparam>
		/// <returns>Deserialized instance of class <typeparamref name="T"/>.</returns>
		/// <remarks>
		///   To serialize an object use the <see cref="SerializeBinary(object)"/> method.
		/// </remarks>
		/// <exception cref="ArgumentNullException">
		///   Thrown if <paramref name="streamBytes"/> is <c>null</c>.
		/// </exception>
		/// <seealso cref="T:System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/>
		public static T DeserializeBinary<T>(byte[] streamBytes)
		{
			return DeserializeBinary<T>(streamBytes, null);
		}
		#endregion
	}
}
