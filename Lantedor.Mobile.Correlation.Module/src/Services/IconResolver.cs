/*
 * Resolves targets to the ActionPlanV2 icon when they are a map object of the action-plan entity
 * type or an IActionPlanEntity; every other target resolves to null. The result is computed
 * synchronously and returned as a completed task.
 */
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Correlation.Services
{
    internal sealed class IconResolver : IconResolverBase
    {
        public IconResolver() : base(int.MaxValue)
        {
        }

        public override Task<Icons?> ResolveAsync(object target)
        {
            return Task.FromResult(Resolve(target));
        }

        private static Icons? Resolve(object target)
        {
            switch (target)
            {
                case IMapObject mapObject when mapObject.Type == EntityTypeId.ActionPlan:
                case IActionPlanEntity _:
                    return Icons.ActionPlanV2;
            }

            return null;
        }
    }
}
