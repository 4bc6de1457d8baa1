/*
 * Notification entry whose text, level, creation time, and source type or unique tag are fixed at
 * construction, plus a visibility flag used for expiry. ShouldPurge uses the level and the age
 * since creation to decide whether the entry is hidden and can be removed, and once hidden it
 * stays hidden. The source's display name is resolved on first read and cached.
 */
namespace FileWrangler.WPFGUI.WindowView.Main.Notification.Model
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Reflection;

	using WelmeLio.Core.Common;
	using WelmeLio.Core.Text.Extensions;
	using WelmeLio.Core.MVVM.Helper;

	using FileWrangler.WPFGUI.WindowView.Main.Constant;
	
	public class NotificationMessage : NotificationObject
	{
		private readonly Type _typeSource;
		private string _typeSourceName;
		private readonly string _uniqueTag;
		private readonly string _messageDisplay;
		private readonly MessageLevel _messageLevel;
		private readonly DateTime _dtCreated;
		private bool _isVisible = true;

		/// <summary>
		/// The type constructors leave the tag null and the tag constructors leave the type null,
		/// so a message carries at most one of the two.
		/// </summary>
		internal NotificationMessage(Type typeSource, string message)
		{
			_typeSource = typeSource;
			_typeSourceName = null;
			_uniqueTag = null;
			_messageDisplay = message;
			_messageLevel = MessageLevel.Information;
			_dtCreated = DateTime.Now;
		}

		internal NotificationMessage(Type typeSource, string message, MessageLevel messageLevel)
		{
			_typeSource = typeSource;
			_typeSourceName = null;
			_uniqueTag = null;
			_messageDisplay = message;
			_messageLevel = messageLevel;
			_dtCreated = DateTime.Now;
		}

		internal NotificationMessage(string uniqueTag, string message)
		{
			_typeSource = null;
			_typeSourceName = null;
			_uniqueTag = uniqueTag;
			_messageDisplay = message;
			_messageLevel = MessageLevel.Information;
			_dtCreated = DateTime.Now;
		}

		internal NotificationMessage(string uniqueTag, string message, MessageLevel messageLevel)
		{
			_typeSource = null;
			_typeSourceName = null;
			_uniqueTag = uniqueTag;
			_messageDisplay = message;
			_messageLevel = messageLevel;
			_dtCreated = DateTime.Now;
		}

		public Type TypeSource
		{
			get { return _typeSource; }
		}

		public string TypeSourceName
		{
			get
			{
				// Null means the name has not been resolved yet, so it is computed on first read
				// and kept.
				if(_typeSourceName == null)
					_typeSourceName = ResolveSourceName();

				return _typeSourceName;
			}
		}

		public string UniqueTag
		{
			get { return _uniqueTag; }
		}

		public string Message
		{
			get { return _messageDisplay; }
		}


		public MessageLevel Level
		{
			get { return _messageLevel; }
		}

		public DateTime Created
		{
			get { return _dtCreated; }
		}

		public bool IsNormal
		{
			get
			{
				return _messageLevel == MessageLevel.Information;
			}
		}

		public int AgeMillSeconds
		{
			// Time since creation, truncated to whole milliseconds by the int cast; for example,
			// 1.5 s gives 1500.
			get { return (int)(DateTime.Now - _dtCreated).TotalMilliseconds; }
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
			}
		}
		
		
		public bool ShouldPurge(
			int normalAge,
			int warningAge)
		{
			// A message that is already hidden skips the age check, so it stays hidden and is
			// reported for purge on every later call.
			if (_isVisible)
			{
				switch (_messageLevel)
				{
					// Information and Error share normalAge; every other level falls to warningAge.
					case MessageLevel.Information:
					case MessageLevel.Error:
						_isVisible = AgeMillSeconds < normalAge;
						break;
					default:
						_isVisible = AgeMillSeconds < warningAge;
						break;
				}
			}
			return !_isVisible;
		}
		
		
		private string ResolveSourceName()
		{
			if (_typeSource == null) return string.Empty;

			string strName;

			// Attributes inherited from base types also count, because inherit is passed as true.
			var objAttribute = _typeSource.GetCustomAttributes(typeof(DisplayNameAttribute), true).FirstOrDefault() as DisplayNameAttribute;
			if (objAttribute != null)
			{
				strName = objAttribute.DisplayName;
			}
			else
			{
				strName = _typeSource.Name;
				// Without a DisplayName attribute, the type name is used with every occurrence of
				// CmdAction removed, then passed through AddSpace.
				strName = strName.Replace("CmdAction", string.Empty).AddSpace();
			}
			return strName;
		}
		
		
	}
	
	
}
