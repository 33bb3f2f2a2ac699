/*
 * Answers whether registered sources have changes; each registration returns a disposable.
 */
using System;

namespace Comet.Shared.Services.Interfaces
{
	public interface IPendingChangeUiService
	{
		bool HasChanges();
		IDisposable RegisterSource(IPendingChangeSource source);
	}
}
