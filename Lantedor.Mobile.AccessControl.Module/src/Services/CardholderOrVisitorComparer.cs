/*
 * Orders cardholders and visitors by a key that joins first and last name with no separator,
 * compared ordinally and ignoring case; other entity types fall back to Name. Each comparer is a
 * stateless singleton reached through Instance.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AccessControl.Services
{
    internal sealed class CardholderOrVisitorFirstNameComparer : IComparer<IEntity>
    {
        public static CardholderOrVisitorFirstNameComparer Instance { get; } = new();

        private CardholderOrVisitorFirstNameComparer() { }

        /// <summary>
        /// For example, Ann Lee gives "AnnLee" and Anna Bell gives "AnnaBell". Ignoring case, 'A'
        /// sorts before 'L' at the fourth character, so Anna Bell comes first.
        /// </summary>
        public int Compare(IEntity entityA, IEntity entityB) => string.Compare(GetName(entityA), GetName(entityB), StringComparison.OrdinalIgnoreCase);

        private static string GetName(IEntity entity)
        {
            return entity switch
            {
                ICardholderEntity cardholder => cardholder.FirstName + cardholder.LastName,
                IVisitorEntity visitor => visitor.FirstName + visitor.LastName,
                _ => entity.Name
            };
        }
    }

    internal sealed class CardholderOrVisitorLastNameComparer : IComparer<IEntity>
    {
        public static CardholderOrVisitorLastNameComparer Instance { get; } = new();

        private CardholderOrVisitorLastNameComparer() { }

        /// <summary>
        /// Same rule with last name first, so Lee Ann gives "LeeAnn".
        /// </summary>
        public int Compare(IEntity entityA, IEntity entityB) => string.Compare(GetName(entityA), GetName(entityB), StringComparison.OrdinalIgnoreCase);

        private static string GetName(IEntity entity)
        {
            return entity switch
            {
                ICardholderEntity cardholder => cardholder.LastName + cardholder.FirstName,
                IVisitorEntity visitor => visitor.LastName + visitor.FirstName,
                _ => entity.Name
            };
        }
    }
}
