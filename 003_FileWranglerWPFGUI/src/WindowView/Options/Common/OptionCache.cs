/*
 * Keeps an in-memory, case-insensitive cache of option values in front of an abstract backing
 * store that subclasses supply through FetchValue and StoreValue. Reads fill the cache on first
 * use. Writes touch only the cache and count changes, and Save later pushes every cached entry to
 * the store and resets the count.
 */
using System;
using System.Collections.Generic;
using FileWrangler.WPFGUI.WindowView.Options.Interface;

namespace FileWrangler.WPFGUI.WindowView.Options.Common
{
	public abstract class OptionCache : IOptionCache
	{
		private readonly Dictionary<string, object> _dictionaryCache = new(StringComparer.InvariantCultureIgnoreCase);
		private int _intChangeCount;

		protected OptionCache()
		{
		}

		public int ChangeCount => _intChangeCount;

		public T GetValue<T>(string strPath, T objDefault)
		{
			if (_dictionaryCache.TryGetValue(strPath, out var objRet) && objRet is T val)
				return val;

			objRet = FetchValue(strPath, objDefault);

			if (objRet is T val2)
			{
				_dictionaryCache[strPath] = objRet;

				return val2;
			}

			_dictionaryCache[strPath] = objDefault;

			return objDefault;
		}

		public T GetValue<T>(string strPath, Func<T> funcDefault)
		{
			if (_dictionaryCache.TryGetValue(strPath, out var objRet) && objRet is T val)
				return val;

			objRet = FetchValue(strPath, funcDefault);

			if (objRet is T val2)
			{
				_dictionaryCache[strPath] = objRet;

				return val2;
			}

			// The factory runs once, and the object returned is the one cached, so changes made to
			// it are saved.
			objRet = funcDefault();
			_dictionaryCache[strPath] = objRet;

			return (T)objRet;
		}

		public bool SetValue<T>(string strPath, T tValue)
		{
			// A write equal to the cached value is not a change, but a key not yet cached always
			// counts as one, even if the store holds the same value.
			if (_dictionaryCache.TryGetValue(strPath, out var objValue) && Equals(objValue, tValue))
				return false;

			_dictionaryCache[strPath] = tValue;
			_intChangeCount++;

			return true;
		}

		public T GetValueDirect<T>(string strPath, T objDefault)
		{
			var objRet = FetchValue(strPath, objDefault);

			if (objRet is T val)
				return val;

			return objDefault;
		}

		public void Save()
		{
			// Every cached entry is written, including entries that were only read, not just the
			// changed ones.
			foreach (var pair in _dictionaryCache)
				StoreValue(pair.Key, pair.Value);

			_intChangeCount = 0;
		}

		public void Clear()
		{
			// Drops cached values without storing them, so unsaved changes are lost.
			_dictionaryCache.Clear();
			_intChangeCount = 0;
		}

		protected abstract T FetchValue<T>(string strPath, T objDefault);

		protected abstract T FetchValue<T>(string strPath, Func<T> funcDefault);

		protected abstract bool StoreValue<T>(string strPath, T objValue);
	}
}
