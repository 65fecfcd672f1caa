/*
 * Immutable category whose optional ParentId refers to another category by id; every value is
 * stored exactly as passed.
 */
using System;

namespace Lantedor.Mobile.MissionControl.Models
{
    public class Category
    {
        public Guid Id { get; }

        public string Name { get; }

        public Guid IconId { get; }

        public Guid? ParentId { get; }

        public Category(Guid id,
            string name,
            Guid iconId,
            Guid? parentId)
        {
            Id = id;
            Name = name;
            IconId = iconId;
            ParentId = parentId;
        }
    }
}
