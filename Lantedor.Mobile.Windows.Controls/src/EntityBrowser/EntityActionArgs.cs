/*
 * Event arguments that carry one entity item, which can be replaced after construction.
 */
using System;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser
{
	public class EntityActionArgs : EventArgs
	{
		public IEntityItem Item { get; set; }

		public EntityActionArgs(IEntityItem item)
		{
			Item = item;
		}
	}
}
