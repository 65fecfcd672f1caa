/*
 * Builds a resource dictionary in code. It registers nine value converters under string keys, some
 * with options set, then adds a DataTemplate keyed "ProcedureStepAnsweredTemplate" whose content
 * comes from a TemplateLoader's LoadDataTemplate. The loader gets this dictionary as root, one
 * shared NameScope and the template and dictionary as parent values.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.MissionControl.Converters;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
    public partial class ProcedureStepAnsweredTemplate : ResourceDictionary
    {
        public ProcedureStepAnsweredTemplate()
        {
            // Resources are added here, so they exist once construction ends.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var nameScope = new NameScope();

            Add("EnumToBoolConverter", new EnumToBoolConverter());
            Add("MultiBooleanAndConverter", new MultiBooleanAndConverter());
            Add("NotConverter", new NotConverter());
            Add("IsNullToBooleanConverter", new IsNullToBooleanConverter());
            Add("IsNotNullToBooleanConverter", new IsNullToBooleanConverter { IsInverted = true });
            Add("ShortDateTimeToStringConverter", new ShortDateTimeToStringConverter { ShowSeconds = true });
            Add("MCDateTimeToStringConverter", new MCDateTimeToStringConverter());
            Add("TextToBoldFormattedString", new TextToBoldFormattedString());
            Add("TextToUpperConverter", new TextToUpperConverter { IsFirstCharacterOnly = true });

            var answeredTemplate = new DataTemplate();
            var loader = new TemplateLoader
            {
                _scope0 = nameScope,
                _scope1 = nameScope,
                _scope2 = nameScope,
                _scope3 = nameScope,
                _scope4 = nameScope,
                _scope5 = nameScope,
                _scope6 = nameScope,
                _scope7 = nameScope,
                _scope8 = nameScope,
                _scope9 = nameScope,
                _scope10 = nameScope,
                _scope11 = nameScope,
                _scope12 = nameScope,
                _scope13 = nameScope,
                _scope14 = nameScope,
                _scope15 = nameScope,
                _scope16 = nameScope,
                _scope17 = nameScope,
                _scope18 = nameScope,
                _scope19 = nameScope,
                _scope20 = nameScope,
                _scope21 = nameScope,
                _scope22 = nameScope,
                _scope23 = nameScope,
                _scope24 = nameScope,
            };
            loader.parentValues = new object[] { answeredTemplate, this };
            loader.root = this;
            answeredTemplate.LoadTemplate = loader.LoadDataTemplate;
            Add("ProcedureStepAnsweredTemplate", answeredTemplate);
        }

        private sealed partial class TemplateLoader
        {
            /// <summary>
            /// Holds the template, then this dictionary, set before LoadTemplate is assigned.
            /// </summary>
            internal object[] parentValues;
            internal ProcedureStepAnsweredTemplate root;
            /// <summary>
            /// All twenty-five scope fields get the same NameScope instance, so names registered
            /// through any of them share one namespace.
            /// </summary>
            internal NameScope _scope0;
            internal NameScope _scope1;
            internal NameScope _scope2;
            internal NameScope _scope3;
            internal NameScope _scope4;
            internal NameScope _scope5;
            internal NameScope _scope6;
            internal NameScope _scope7;
            internal NameScope _scope8;
            internal NameScope _scope9;
            internal NameScope _scope10;
            internal NameScope _scope11;
            internal NameScope _scope12;
            internal NameScope _scope13;
            internal NameScope _scope14;
            internal NameScope _scope15;
            internal NameScope _scope16;
            internal NameScope _scope17;
            internal NameScope _scope18;
            internal NameScope _scope19;
            internal NameScope _scope20;
            internal NameScope _scope21;
            internal NameScope _scope22;
            internal NameScope _scope23;
            internal NameScope _scope24;
        }
    }
}
