using FileWrangler.Engine.Operation;
using FileWrangler.Engine.Operation.Events;
using FileWrangler.Engine.Operation.Model;
using FileWrangler.WPFGUI.WindowView.Main.Constant;
using FileWrangler.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.EntityRelationship.Presentator;
using WelmeLio.Core.Internal.Descriptor;
using WelmeLio.Core.WPFGUI.Rendering.Constant;
using WelmeLio.Core.WPFGUI.Rendering.IconCollection.Interface;
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Media;

namespace FileWrangler.WPFGUI.WindowView.Main.Model
{
	/// <summary>
	/// Item view model for use by <see cref="FileListViewCollection"/>.
	/// </summary>
	public class FileListView
	{

		/// <summary>
		/// Set and cleared only by FileListViewCollection; the icon, NewName and state getters read
		/// it without a null check, so they need the view to be in a collection.
		/// </summary>
		private FileListViewCollection _flvcOwner;

		private readonly RenameFile _fiCurrentFile;
		private IIconReference _ihFileCurrent;
		private IIconReference _ihFileNew;

		/// <summary>
		/// Initializes a new instance by specifying a file
		/// system entry view source.
		/// </summary>
		/// <param name="fsiSource">File system entry source.</param>
		public FileListView(
			 RenameFile fsiSource)
		{
			_fiCurrentFile = fsiSource;
		}

		/// <summary>
		/// <see cref="RenameFile"/> behind the view.
		/// </summary>
		public RenameFile CurrentFile
		{
			get
			{
				return _fiCurrentFile;
			}
		}

		/// <summary>
		/// Image name of the icon that describes
		/// if the item's selected or unselected.
		/// </summary>
		public string MarkedImageName
		{
			get
			{
				if (_fiCurrentFile.Marked)
				{
					return "option-check-box-selected-small";
				}
				else
				{
					return "option-check-box-unselected-small";
				}
			}
		}

		/// <summary>
		/// State value reflecting 
		/// <see cref="RenameFile.Marked"/>.
		/// </summary>
		public bool Marked
		{
			get
			{
				return _fiCurrentFile.Marked;
			}
			set
			{
				_fiCurrentFile.Marked = value;
			}
		}

		/// <summary>
		/// User interface determined icon matching the current file name.
		/// </summary>
		public ImageSource CurrentIcon
		{
			get
			{
				// Icons are loaded lazily on first read and cached until the owner is cleared.
				if (_ihFileCurrent == null)
				{
					if (_fiCurrentFile.Physical.IsFile())
					{
						_ihFileCurrent = _flvcOwner._GetFileIcon(_fiCurrentFile.CurrentName);
					}
					else
					{
						_ihFileCurrent = _flvcOwner._GetFolderIcon();
					}
				}

				return _ihFileCurrent?.Image;
			}
		}

		/// <summary>
		/// Name of the file currently held in the file system.
		/// </summary>
		public string CurrentName
		{
			get
			{
				return _fiCurrentFile.CurrentName;
			}
			set
			{
				_fiCurrentFile.CurrentName = value;
				// The icon of the old name is dropped, so the next read loads the one for the new name.
				_ihFileCurrent?.Dispose();
				_ihFileCurrent = null;
			}
		}

		/// <summary>
		/// User interface determined icon matching the new file name.
		/// </summary>
		public ImageSource NewIcon
		{
			get
			{
				// While new names are being recomputed the new icon shows the current icon instead
				// of one made from a stale name.
				if (_flvcOwner.NewNamesUpdating)
				{
					return CurrentIcon;
				}
				else
				{
					if (_ihFileNew == null)
					{
						if (_fiCurrentFile.Physical.IsFile())
						{
							_ihFileNew = _flvcOwner._GetFileIcon(_fiCurrentFile.NewName);
						}
						else
						{
							_ihFileNew = _flvcOwner._GetFolderIcon();
						}
					}
					return _ihFileNew?.Image;
				}
			}
		}

		/// <summary>
		/// Name of the probable state of the file following 
		/// rename processing.
		/// </summary>
		public string NewName
		{
			get
			{
				if (_flvcOwner.NewNamesUpdating)
				{
					// A placeholder is shown in place of a new name that may be stale.
					return "...";
				}
				else
				{
					return _fiCurrentFile.NewName;
				}
			}
		}

		/// <summary>
		/// Image name representing the current name state value.
		/// </summary>
		public string NewNameStateImageName
		{
			get
			{
				if (_flvcOwner.NewNamesUpdating)
				{
					// The default status value is shown while updating; in the collection's table
					// index 0 is an empty image name.
					return _flvcOwner._GetStatusImage(default(RenameFile.Status));
				}
				else
				{
					return _flvcOwner._GetStatusImage(_fiCurrentFile.NewNameState);
				}
			}
		}

		/// <summary>
		/// State value reflecting the new name state of the file.
		/// </summary>
		public RenameFile.Status NewNameState
		{
			get
			{
				if (_flvcOwner.NewNamesUpdating)
				{
					return default(RenameFile.Status);
				}
				else
				{
					return _fiCurrentFile.NewNameState;
				}
			}
		}

		/// <summary>
		/// Local path of the file.
		/// </summary>
		public string CurrentPath
		{
			get
			{
				return _fiCurrentFile.Physical.LocalPath;
			}
		}

		/// <summary>
		/// Hierarchy depth of the file.
		/// </summary>
		public int Depth
		{
			get
			{
				return _fiCurrentFile.Physical.Depth;
			}
		}

		/// <summary>
		/// Size of the file in bytes.
		/// </summary>
		public long? Size
		{
			get
			{
				return _fiCurrentFile.Physical.Size;
			}
		}

		/// <summary>
		/// Last modified date and time of the file.
		/// </summary>
		public DateTime LastModified
		{
			get
			{
				return _fiCurrentFile.Physical.LastModified;
			}
		}

		/// <summary>
		/// Last error value.
		/// </summary>
		public Exception LastError
		{
			get
			{
				return _fiCurrentFile.LastError;
			}
		}

		internal void _RefreshNewIcon()
		{
			// Drops only the new-name icon so the next read loads the icon for the freshly
			// computed name.
			_ihFileNew?.Dispose();
			_ihFileNew = null;
		}

		internal FileListViewCollection _Owner
		{
			get
			{
				return _flvcOwner;
			}
			set
			{
				_flvcOwner = value;
				// Leaving a collection releases both icon references, since they come from that
				// collection's icon cache.
				if (_flvcOwner == null)
				{
					_ihFileCurrent?.Dispose();
					_ihFileCurrent = null;
					_ihFileNew?.Dispose();
					_ihFileNew = null;
				}
			}
		}
	}
}
