using Comet.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Comet.Shared.Services.Interfaces
{
	public interface IPendingChangeUiService
	{
		bool HasChanges();
		IDisposable RegisterSource(IPendingChangeSource source);
	}
}
