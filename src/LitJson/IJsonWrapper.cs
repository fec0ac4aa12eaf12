/*
 * One contract for a value that can stand for a JSON array, a JSON object or a scalar. It inherits
 * both the list interfaces and the ordered-dictionary interfaces, so one instance can serve either
 * way. Its kind is reported through the Is* flags or GetJsonType, and scalars are read and written
 * through typed Get/Set pairs. ToJson serializes the value either to a returned string or into a
 * given JsonWriter.
 */
using System.Collections;
using System.Collections.Specialized;

namespace LitJson
{
	public interface IJsonWrapper : IList, ICollection, IEnumerable, IOrderedDictionary, IDictionary
	{
		bool IsArray { get; }

		bool IsBoolean { get; }

		bool IsDouble { get; }

		bool IsInt { get; }

		bool IsLong { get; }

		bool IsObject { get; }

		bool IsString { get; }

		bool GetBoolean();

		double GetDouble();

		int GetInt();

		JsonType GetJsonType();

		long GetLong();

		string GetString();

		void SetBoolean(bool val);

		void SetDouble(double val);

		void SetInt(int val);

		void SetJsonType(JsonType type);

		void SetLong(long val);

		void SetString(string val);

		string ToJson();

		void ToJson(JsonWriter writer);
	}
}
