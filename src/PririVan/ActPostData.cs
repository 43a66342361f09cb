/*
 * Holds key/value pairs for the request builders in DataTransmission. PostData keeps the raw value
 * for form fields, while GetData keeps its string form for query strings.
 */
using UnityEngine;
using System;

namespace PririVan
{
	[Serializable]
	public struct PostData
	{
		string key;
		object value;

		public PostData(string _key, object _value)
		{
			this.key = _key;
			this.value = _value;
		}

		public string Key
		{
			get
			{
				return key;
			}
		}

		public object Value
		{
			get
			{
				return value;
			}
		}
	}

	[Serializable]
	public struct GetData
	{
		[SerializeField]
		string key;
		[SerializeField]
		string value;

		public GetData(string _key, object _value)
		{
			this.key = _key;
			// The value is converted immediately; a null _value throws NullReferenceException.
			this.value = _value.ToString();
		}

		public string Key
		{
			get
			{
				return key;
			}
		}

		public string Value
		{
			get
			{
				return value;
			}
		}

		public override string ToString()
		{
			// The piece starts with '&' because IGetRequest appends it after the hash and os
			// parameters.
			return PublicMethod.StringBuild("&", Key, "=", Value);
		}

		public void EditorSetKey(string _key)
		{
			this.key = _key;
		}

		public void EditorSetValue(object _value)
		{
			this.value = _value.ToString();
		}
	}
}
