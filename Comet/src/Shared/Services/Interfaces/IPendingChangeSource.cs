namespace Comet.Shared.Services.Interfaces
{
	/// <summary>
	/// Something that may hold unsaved changes, asked before navigating away.
	/// </summary>
	public interface IPendingChangeSource
	{
		bool HasChanges { get; }
	}
}
