using FileWrangler.Engine.Operation.Model;
using FileWrangler.Engine.RenameRules.Shared;

namespace FileWrangler.Engine.RenameRulesContext;
/// <summary>
/// Holds the file list and the position of the file currently being processed.
/// </summary>
public class ProcessorContext : Interface.IProcessorContext
{
	private readonly RenameFileCollection _rfcFileList;
	private ContextDataStore _dataStore;
	/// <summary>
	/// The index starts at -1, so reading File before MoveTo uses index -1 in the collection.
	/// </summary>
	private int _intCurrentIndex = -1;

	// who gets to make contexts, mainly the processor
	internal ProcessorContext(RenameFileCollection rfcFileList) => _rfcFileList = rfcFileList;

	public int Index => _intCurrentIndex;

	public RenameFile File => _rfcFileList[_intCurrentIndex];

	public RenameFileCollection FileList => _rfcFileList;

	public ContextDataStore Store
		{
			get
				{
					// The store is created the first time it is read, and the same instance is
					// returned after that.
					if (_dataStore == null)
						_dataStore = new ContextDataStore();

					return _dataStore;
				}
		}

	// Only the processor gets to do this, damn friend accessers would be nice...
	internal void MoveTo(int intIndex) => _intCurrentIndex = intIndex;
}
