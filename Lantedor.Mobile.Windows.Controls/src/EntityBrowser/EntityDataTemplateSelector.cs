/*
 * Picks a data template for entity browser rows. An EntityItem wrapper is first replaced by its
 * entity. Areas, user groups, people (cardholders or users) and header items then each get their
 * own template, and anything else gets the generic entity template.
 */
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser
{
	public class EntityDataTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// Each template is created once per selector and reused for every item, instead of being
        /// built again on each selection.
        /// </summary>
        private readonly DataTemplate _areaTemplate = new AreaTemplate();
        private readonly DataTemplate _entityTemplate = new EntityTemplate();
        private readonly DataTemplate _headerTemplate = new HeaderTemplate();
        private readonly DataTemplate _peopleTemplate = new PeopleTemplate();
        private readonly DataTemplate _userGroupTemplate = new UserGroupTemplate();

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is EntityItem entityItem)
            {
                item = entityItem.Entity;
            }

            // Cases are tested in order, so an entity that matches more than one interface gets
            // the first matching template. A null item matches no case and gets the generic
            // template.
            switch (item)
            {
                case IAreaEntity _:
                {
                    return _areaTemplate;
                }

                case IUserGroupEntity _:
                {
                    return _userGroupTemplate;
                }

                case ICardholderEntity _:
                case IUserEntity _:
                {
                    return _peopleTemplate;
                }

                case HeaderItem _:
                {
                    return _headerTemplate;
                }
            }

            return _entityTemplate;
        }
    }
}
