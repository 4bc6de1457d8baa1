/*
 * Backs OptionCache with a Setting tree, sending FontInfo values through dedicated font read and
 * write helpers and every other type through the Setting's own GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.Settings;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;

namespace FileWrangler.WPFGUI.WindowView.Options.Common
{
	public class OptionCacheSetting : OptionCache
	{
		private readonly Setting _settingRoot;
		private readonly Dictionary<Type, Func<string, object>> _mapSpecialRead = new();
		private readonly Dictionary<Type, Action<string, object>> _mapSpecialWrite = new();

		public OptionCacheSetting(Setting settingRoot)
		{
			_settingRoot = settingRoot;

			_mapSpecialRead.Add(typeof(FontInfo), name => General.FontRead(_settingRoot, name));
			_mapSpecialWrite.Add(typeof(FontInfo), (name, value) => General.FontWrite(_settingRoot, name, value as FontInfo));
		}

		protected override T FetchValue<T>(string strPath, T objDefault)
		{
			return _settingRoot.GetValue(strPath, objDefault);
		}

		protected override T FetchValue<T>(string strPath, Func<T> funcDefault)
		{
			// Only types in the special-read map are read here, and a throwing reader falls back
			// to the factory. Other types return default, which for reference types makes
			// OptionCache call the factory itself.
			if (_mapSpecialRead.TryGetValue(typeof(T), out var func))
			{
				try
				{
					return (T)func(strPath);
				}
				catch
				{
				}

				return funcDefault();
			}

			return default;
		}

		protected override bool StoreValue<T>(string strPath, T objValue)
		{
			var bRet = false;
			// A null or default value has no runtime type, so the declared type is used; otherwise
			// a FontInfo held in an object-typed value still reaches the font writer.
			var typeCompare = Equals(objValue, default(T)) ? typeof(T) : objValue.GetType();

			if (_mapSpecialWrite.TryGetValue(typeCompare, out var value))
			{
				try
				{
					value(strPath, objValue);

					return true;
				}
				catch
				{
					return false;
				}
			}

			_settingRoot.SetValue(strPath, objValue, () => bRet = true);

			return bRet;
		}
	}
}
