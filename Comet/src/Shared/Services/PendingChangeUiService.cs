/*
 * Tracks the components that may hold unsaved edits and reports whether any of them currently
 * does. Registration returns a disposable that removes the source again. Every read and write of
 * the set happens under a lock on it.
 */
using Comet.Common.Helpers;
using Comet.Shared.Abstractions;
using Comet.Shared.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Comet.Shared.Services
{
	public class PendingChangeUiService : IPendingChangeUiService, IUiService
	{
		private readonly HashSet<IPendingChangeSource> sources = new HashSet<IPendingChangeSource>();

		public bool HasChanges()
		{
			lock (sources)
				return sources.Any(s => s.HasChanges);
		}

		public IDisposable RegisterSource(IPendingChangeSource source)
		{
			lock (sources)
				sources.Add(source);

			return new Disposer<PendingChangeUiService>(self => self.RemoveSource(source), this);
		}

		private void RemoveSource(IPendingChangeSource source)
		{
			lock (sources)
				sources.Remove(source);
		}
	}
}
