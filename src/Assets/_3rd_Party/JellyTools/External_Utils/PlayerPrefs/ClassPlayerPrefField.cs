/*
 * Caches a JSON-serialized object held in PlayerPrefs: Value loads it once on the first read, and
 * SaveChanges writes the current object back and flushes PlayerPrefs to disk.
 */
using Newtonsoft.Json;

namespace Assets._3rd_Party.JellyTools.External_Utils.PlayerPrefs
{
	public class ClassPlayerPrefField<T> where T : class
	{
		private readonly string _key;
		private readonly T _defaultValue;
		private T _value;
		private bool _isLoaded;

		public ClassPlayerPrefField(string key, T defaultValue)
		{
			_key = key;
			_defaultValue = defaultValue;
		}

		public T Value
		{
			get
			{
				if (!_isLoaded)
				{
					string json = UnityEngine.PlayerPrefs.GetString(_key);
					// A missing key, an empty string or a JSON null yields the default instance
					// itself, not a copy of it.
					_value = string.IsNullOrEmpty(json) ? _defaultValue : JsonConvert.DeserializeObject<T>(json) ?? _defaultValue;
					_isLoaded = true;
				}

				return _value;
			}
		}

		public void SaveChanges()
		{
			UnityEngine.PlayerPrefs.SetString(_key, JsonConvert.SerializeObject(Value));
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
