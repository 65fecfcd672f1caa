/*
 * Builds view items for entities by mapping each entity's EntityType string to a class in this
 * assembly tagged with EntityAttribute, then constructing that class with the entity. Tagged
 * classes are found once at construction and matches are cached in a concurrent dictionary. Three
 * listed type names that have no tagged class fall back to the generic EntityItem.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Builders;
public class EntityItemBuilder : IEntityItemBuilder
{
    private readonly ConcurrentDictionary<string, Type> _stringToTypeDict = new ConcurrentDictionary<string, Type>();

    private readonly List<Type> _entityClasses;
    private readonly List<string> _genericTypes;

    public EntityItemBuilder()
    {
        _entityClasses = GetTypesWithEntityAttribute().ToList();
        _genericTypes = new List<string> { "OvertimeRules", "Permits", "PermitRules" };
    }

    public IEntityItem? CreateEntityItem(IEntity entity, Func<IEntity, bool>? isMultiSelectableEvaluationFunc = null)
    {
        // When no class is tagged, every call returns null, including for the fallback type names.
        if (!_entityClasses.Any())
        {
            return null;
        }

        if (!_stringToTypeDict.TryGetValue(entity.EntityType, out var type))
        {
            // Exact, case-sensitive comparison where the first match wins; misses are not cached,
            // so an unknown type rescans the list on every call.
            foreach (var entityClass in _entityClasses)
            {
                var entityClassAttribute = entityClass.GetCustomAttribute<EntityAttribute>();

                if (entityClassAttribute != null && entityClassAttribute.EntityType == entity.EntityType)
                {
                    // TryAdd keeps the first entry if two threads resolve the same type at once.
                    _stringToTypeDict.TryAdd(entity.EntityType, entityClass);
                    type = entityClass;
                    break;
                }
            }
        }

        if (type == null)
        {
            if (_genericTypes.Contains(entity.EntityType))
            {
                type = typeof(EntityItem);
            }
        }

        return type == null ? null : InstantiateEntityItem(type, entity, isMultiSelectableEvaluationFunc);
    }

    public IList<IEntityItem> CreateEntityItems(IEnumerable<IEntity> entities, Func<IEntity, bool>? isMultiSelectable = null)
    {
        var entityItemsList = new List<IEntityItem>();

        foreach (var entity in entities)
        {
            var entityItem = CreateEntityItem(entity, isMultiSelectable);

            if (entityItem != null)
            {
                entityItemsList.Add(entityItem);
            }
        }

        return entityItemsList;
    }

    private IEntityItem? InstantiateEntityItem(Type typeToInstantiate, IEntity entity, Func<IEntity, bool>? isMultiSelectable)
    {
        // Needs a public constructor that accepts this entity; a type that is not an IEntityItem
        // yields null here.
        var instance = Activator.CreateInstance(typeToInstantiate, entity) as IEntityItem;

        if (instance != null)
        {
            instance.IsMultiSelectable = isMultiSelectable?.Invoke(entity) ?? false;
        }

        return instance;
    }

    private static IEnumerable<Type> GetTypesWithEntityAttribute()
    {
        foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
        {
            if (type.GetCustomAttributes(typeof(EntityAttribute), true).Length > 0)
            {
                yield return type;
            }
        }
    }
}
