/*
 * Drives a page that adds a plate to a hotlist. The constructor starts loading hotlists without
 * awaiting. Only hotlists that support the editor are kept, sorted by name, and the first one
 * becomes the selected rule. Selecting a rule loads its attributes as text or date entry rows, and
 * each row's Modified event re-runs validation. Plate number and state from navigation parameters
 * are applied either in OnNavigatedTo or when attributes load, whichever comes later. Add sends
 * every row's key and text to the hotlist, and after a success Add stays disabled until a row is
 * edited or the rule changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;

using Lantedor.Mobile.AutoVu.Pages.ViewModels;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Mobile.Windows.Controls.Cells;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;

using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

using Newtonsoft.Json.Linq;


namespace Lantedor.Mobile.AutoVu.Pages.ViewModels;

public sealed class NewWantedPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Attribute keys are lower-cased before being compared with these, so keys such as
    /// "PlateNumber" or "PLATESTATE" also match.
    /// </summary>
    private const string PlateNumberKey = "platenumber";
    private const string PlateStateKey = "platestate";

    private readonly IWorkspaceSecurityCenterClient _client;

    private readonly IToastMessageService _toastService;
    private readonly ILogger _logger;

    /// <summary>
    /// Set after a successful add and cleared by any row edit or rule change; Validate folds it
    /// into IsValid so the same entry cannot be submitted twice in a row.
    /// </summary>
    private bool _plateAlreadyAdded;
    /// <summary>
    /// Assigned only from non-blank navigation values, so a later navigation with blank values
    /// keeps the earlier ones.
    /// </summary>
    private string _preFilledPlateNumber;
    private string _preFilledPlateState;

    /// <summary>
    /// Gets the command that executes when the 'Add' button is pressed.
    /// </summary>
    public IActionCommand AddCommand { get; private set; }

    /// <summary>
    /// Gets the command that executes when the 'Select rule" button is pressed.
    /// </summary>
    public IActionCommand SelectRuleCommand { get; private set; }

    /// <summary>
    /// Gets the command that executes when the 'Cancel' button is pressed.
    /// </summary>
    public IActionCommand CancelCommand { get; private set; }

    /// <summary>
    /// Assigning a new list runs OnAttributesChanged, which subscribes to row edits and applies any
    /// pre-filled plate values.
    /// </summary>
    private IList<ISectionRow> _attributes;
    /// <summary>
    /// Gets or sets the attributes of the selected rule.
    /// </summary>
    public IList<ISectionRow> Attributes
    {
        get => _attributes;
        set => SetProperty(ref _attributes, value, OnAttributesChanged);
    }

    /// <summary>
    /// True while RetrieveRulesAsync runs; SelectRuleCommand observes it, so the rule picker is
    /// disabled until loading ends.
    /// </summary>
    private bool _isQuerying;
    /// <summary>
    /// Gets or sets true if querying the rules
    /// </summary>
    public bool IsQuerying
    {
        get => _isQuerying;
        set => SetProperty(ref _isQuerying, value);
    }

    /// <summary>
    /// Written only by Validate and observed by AddCommand to refresh whether Add can run.
    /// </summary>
    private bool _isValid;
    /// <summary>
    /// Gets or sets true if the all rules requirements are respected and a rule is selected.
    /// </summary>
    public bool IsValid
    {
        get => _isValid;
        set => SetProperty(ref _isValid, value);
    }

    private List<IEntity> _rules;
    /// <summary>
    /// Gets or sets the retrieved rules.
    /// </summary>
    public List<IEntity> Rules
    {
        get => _rules;
        set => SetProperty(ref _rules, value);
    }

    /// <summary>
    /// Assigning a rule runs OnSelectedRuleChanged, which rebuilds Attributes for that rule and
    /// resets the added state.
    /// </summary>
    private IEntity _selectedRule;
    /// <summary>
    /// Gets or sets the selected rule.
    /// </summary>
    public IEntity SelectedRule
    {
        get => _selectedRule;
        set => SetProperty(ref _selectedRule, value, OnSelectedRuleChanged);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NewWantedPageViewModel"/> class.
    /// </summary>
    /// <param name="client">The workspace client.</param>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="toastService">The toast message service.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="commandBuilder">A builder for all commands of this page.</param>
    public NewWantedPageViewModel(
        IWorkspaceSecurityCenterClient client,
        INavigationService navigationService,
        IToastMessageService toastService,
        ILogger logger,
        ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _client = client;
        _toastService = toastService;
        _logger = logger;

        // The builder re-checks OnCommandAddCanExecute when IsValid changes, and that check also
        // requires a selected rule.
        AddCommand = commandBuilder
            .ThatObservesProperty<bool>(() => IsValid)
            .Build(OnCommandAddExecute, OnCommandAddCanExecute);
        SelectRuleCommand = commandBuilder
            .ThatObservesProperty<bool>(() => IsQuerying)
            .Build(OnCommandSelectRuleExecute, OnCommandSelectRuleCanExecute);
        CancelCommand = commandBuilder.Build(OnCommandCancelExecute);

        // Not awaited, so the constructor returns before Rules is filled; navigation and attribute
        // loading can therefore finish in either order.
        RetrieveRulesAsync().FireAndForget();
    }

    /// <inheritdoc/>
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Only NewWantedParameters carry plate values; other parameter types leave the stored
        // values as they are.
        if (parameters is NewWantedParameters newWantedParams)
        {
            if (!string.IsNullOrWhiteSpace(newWantedParams.PlateNumber))
            {
                _preFilledPlateNumber = newWantedParams.PlateNumber;
            }
            if (!string.IsNullOrWhiteSpace(newWantedParams.PlateState))
            {
                _preFilledPlateState = newWantedParams.PlateState;
            }

            // If rule was already selected, set prefilled plate values
            if (Attributes is not null)
            {
                // When attributes are not loaded yet, OnAttributesChanged applies the stored
                // values once they arrive.
                SetPreFilledAttributeValues();
            }
        }
    }

    /// <summary>
    /// Retrieves a pre-queried list of all hotlists, files that can be sent to mobile readers as a Watchlist database.
    /// </summary>
    private async Task RetrieveRulesAsync()
    {
        try
        {
            IsQuerying = true;

            // Requests hotlist entities with federation off and asks for the SupportsEditor field,
            // which the filter below reads.
            var query = new EntityQuery();
            query.EntityTypes.Add("Hotlists");
            query.FederatedState = "Off";
            query.Fields.Add("SupportsEditor");
            var results = await _client.GetEntitiesAsync<IEntity>(query);
            if (results is not null)
            {
                // Sorting before filtering sets the list order and the default choice: hotlists B
                // (editable), A (not editable) and C (editable) give Rules [B, C] and SelectedRule
                // B.
                var ordered = results.OrderBy(x => x.Name);
                List<IEntity> rules = [];
                foreach (var entity in ordered)
                {
                    if (entity is IHotlistEntity hotlist && hotlist.SupportsEditor) rules.Add(entity);
                }
                Rules = rules;
                // With no editable hotlist this is null, and OnSelectedRuleChanged then produces
                // an empty attribute list.
                SelectedRule = Rules.FirstOrDefault();
            }
        }
        catch (Exception e)
        {
            // Failures are only logged; Rules stays null, so the select-rule command then returns
            // without navigating.
            _logger.LogError(e, "Unable to retrieve rules entities");
        }
        finally
        {
            // Runs on success and on failure, so the rule picker is re-enabled either way.
            IsQuerying = false;
        }
    }

    /// <summary>
    /// Builds one row per attribute, using a date row when the attribute has a DateFormat and a
    /// text row otherwise. Exceptions are logged rather than thrown, and the rows built so far are
    /// returned, which can be an empty list.
    /// </summary>
    private async Task<List<IAttributeRow>> RetrieveRuleAttributesAsync(IHotlistEntity entity)
    {
        var result = new List<IAttributeRow>();
        try
        {
            var attributes = await entity.GetAttributesAsync();
            if (attributes != null)
            {
                foreach (var attr in attributes)
                {
                    if (!string.IsNullOrEmpty(attr.DateFormat))
                    {
                        result.Add(new DateAttributeEntryRow(attr));
                    }
                    else
                    {
                        result.Add(new TextAttributeEntryRow(attr));
                    }
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unable to retrieve hotlist attributes");
        }

        return result;
    }

    /// <summary>
    /// Writes the stored plate number and state into the first text row whose key matches, ignoring
    /// case; date rows are never pre-filled.
    /// </summary>
    private void SetPreFilledAttributeValues()
    {
        if (Attributes is not null)
        {
            if (!string.IsNullOrWhiteSpace(_preFilledPlateNumber))
            {
                var row = Attributes.OfType<TextAttributeEntryRow>().FirstOrDefault(x => x.Key.ToLowerInvariant() == PlateNumberKey);
                if (row is not null) row.Value = _preFilledPlateNumber;
            }

            if (!string.IsNullOrWhiteSpace(_preFilledPlateState))
            {
                var row = Attributes.OfType<TextAttributeEntryRow>().FirstOrDefault(x => x.Key.ToLowerInvariant() == PlateStateKey);
                if (row is not null) row.Value = _preFilledPlateState;
            }
        }
    }

    /// <summary>
    /// Walks the rows and fails on the first mandatory attribute whose text is empty or whitespace;
    /// rows that are not attribute rows are ignored. Attributes must already be set. A mandatory
    /// plate row holding "  " makes the form invalid.
    /// </summary>
    private void Validate()
    {
        // Manual validation because the form is programmatically generated
        var isValid = true;
        foreach (var row in Attributes)
        {
            if (row is IAttributeRow attrRow && attrRow.IsMandatory)
            {
                var value = attrRow.GetValueAsText();
                if (string.IsNullOrWhiteSpace(value))
                {
                    isValid = false;
                    break;
                }
            }
        }

        // A complete form still counts as invalid right after a successful add, until a row
        // changes.
        IsValid = isValid && !_plateAlreadyAdded;
    }

    private bool OnCommandAddCanExecute()
    {
        return SelectedRule is not null && IsValid;
    }

    /// <summary>
    /// Async void, so every exception is caught here and shown as an error toast. Nothing happens
    /// unless the selected rule is a hotlist.
    /// </summary>
    private async void OnCommandAddExecute()
    {
        try
        {
            if (SelectedRule is IHotlistEntity hotlist)
            {
                // Every attribute row is sent, blank optional ones included; date rows contribute
                // their formatted text.
                var attrDic = new FieldObject();
                string plateText = null;
                string plateState = null;

                foreach (var row in Attributes)
                {
                    if (row is IAttributeRow attrRow)
                    {
                        var value = attrRow.GetValueAsText();
                        attrDic.SetField(attrRow.Key, value);

                        // Set current plate number and plate state
                        switch (attrRow.Key.ToLowerInvariant())
                        {
                            case PlateNumberKey:
                                plateText = value;
                                break;
                            case PlateStateKey:
                                plateState = value;
                                break;
                            default:
                                break;
                        }
                    }
                }

                var response = await hotlist.AddPlateAsync(attrDic);

                // Only 200 and 201 count as success; any other status takes the error path below.
                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Created)
                {
                    // Plate "ABC123" with state "QC" shows "ABC123 QC"; with an empty state it
                    // shows "ABC123".
                    var displayPlate = $"{plateText}";
                    if (!String.IsNullOrEmpty(plateState))
                    {
                        displayPlate = $"{plateText} {plateState}";
                    }
                    _toastService.DisplayShortToast(string.Format(Lantedor.Resources.ResourcesProvider.GetString("STR_MESSAGE_PLATEXADDED"), displayPlate));
                    _logger.LogInformation("Plate {plateText} added to hotlist {RuleName} ({RuleId})", displayPlate, SelectedRule?.Name, SelectedRule?.Id);
                    // Followed by Validate, so Add becomes disabled until a row raises Modified.
                    _plateAlreadyAdded = true;
                    Validate();
                }
                else
                {
                    // Extra log detail: NoRole true logs the missing-role message; otherwise an
                    // Exceptions list is logged one entry per line. The generic error toast is
                    // shown in every case.
                    if (response.TryGetFieldFromResponse<bool>("NoRole", out var isNoRole))
                    {
                        if (isNoRole)
                        {
                            _logger.LogError("An error has occurred while adding plate to hotlist {hotlistName} ({hotlistId}). No roles associated with this hotlist.", SelectedRule?.Name, SelectedRule?.Id);
                        }
                        else if (response.TryGetFieldFromResponse<List<string>>("Exceptions", out var exceptions))
                        {
                            _logger.LogError("One or more errors occurred while adding plate to hotlist {hotlistName} ({hotlistId}): {exceptions}", SelectedRule?.Name, SelectedRule?.Id, string.Join(Environment.NewLine, exceptions));
                        }
                    }

                    _toastService.DisplayLongToast(Lantedor.Resources.ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while adding plate to hotlist {hotlistName} ({hotlistId}). No roles associated with this hotlist.", SelectedRule?.Name, SelectedRule?.Id);
            _toastService.DisplayLongToast(Lantedor.Resources.ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
        }
    }

    private bool OnCommandSelectRuleCanExecute() => !IsQuerying;

    /// <summary>
    /// Opens the element selection page limited to the loaded rule IDs, with paging on and the
    /// current rule preselected when there is one, and awaits the chosen items.
    /// </summary>
    private async void OnCommandSelectRuleExecute()
    {
        // Rules is null while loading is still running or after it failed.
        if (Rules is null) return;
        var ruleGuids = Rules.Select(item => item.Id).ToList();

        var selectedRule = (await NavigationService.NavigateAsyncWithResult<List<object>>(ElementSelection.Id,
                  new ElementSelectionParameters
                  {
                      // Handler to control page behavior
                      ElementSelectionHandler = new EntitiesSelectionPageDelegate(ruleGuids, SelectedRule?.Id != null ? new List<object> { SelectedRule.Id } :  new List<object>{ }) { PagingEnabled = true }
                  }, true)).Result;

        // A null result leaves the current rule in place; an empty list clears the selection,
        // because FirstOrDefault returns null.
        var rules = selectedRule?.OfType<IEntity>().ToList();
        if (rules != null)
        {
            SelectedRule = rules.FirstOrDefault();
        }
    }

    private async void OnCommandCancelExecute()
    {
        try
        {
            // Exceptions are caught and logged because this async void handler has no caller to
            // receive them.
            await NavigationService.GoBackAsync(isSafe: true);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating back");
        }
    }

    /// <summary>
    /// Subscribes to each new attribute row so that edits re-run validation, then applies any
    /// stored plate values now that the rows exist.
    /// </summary>
    private void OnAttributesChanged()
    {
        foreach (var item in Attributes)
        {
            if (item is IAttributeRow attrRow)
            {
                attrRow.Modified += OnRowModified;
            }
        }

        // If rule was already selected, set prefilled plate values
        if ((!string.IsNullOrWhiteSpace(_preFilledPlateNumber) || !string.IsNullOrWhiteSpace(_preFilledPlateState)) 
            && Attributes is not null)
        {
            SetPreFilledAttributeValues();
        }
    }

    /// <summary>
    /// Any edit clears the added flag, so a changed form can be submitted again.
    /// </summary>
    private void OnRowModified(object sender, EventArgs e)
    {
        _plateAlreadyAdded = false;
        Validate();
    }

    /// <summary>
    /// A null or non-hotlist rule gives an empty attribute list. Exceptions are logged because this
    /// async void handler has no caller to receive them.
    /// </summary>
    private async void OnSelectedRuleChanged()
    {
        try
        {
            var attributes = new List<ISectionRow>();
            if (SelectedRule is IHotlistEntity entity)
            {
                var ruleAttributes = await RetrieveRuleAttributesAsync(entity);
                if (ruleAttributes is not null)
                {
                    attributes.AddRange(ruleAttributes);
                }
            }

            // Assigned before Validate runs, so the change handler has already applied pre-filled
            // values and Validate sees them.
            Attributes = attributes;

            // Reset added state
            _plateAlreadyAdded = false;
            Validate();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while retrieving rule attributes for hotlist  {hotlistName} ({hotlistId})", SelectedRule?.Name, SelectedRule?.Id);
        }
    }

    /// <summary>
    /// A form row bound to one hotlist attribute. Key names the field sent on add and is matched
    /// against the plate keys, IsMandatory drives validation, and GetValueAsText gives the
    /// submitted text.
    /// </summary>
    public interface IAttributeRow : IValueSectionRow
    {
        public bool IsMandatory { get; }

        public string Key { get; }

        string GetValueAsText();

        void Reset();
    }

    /// <summary>
    /// The label and initial text come from the attribute's key and default value; the entered text
    /// is submitted unchanged.
    /// </summary>
    private sealed class TextAttributeEntryRow : EntryRow, IAttributeRow
    {
        private readonly IRuleAttribute _attr;

        /// <inheritdoc/>
        public bool IsMandatory => _attr.IsMandatory;

        /// <inheritdoc/>
        public string Key => _attr.Key;

        public TextAttributeEntryRow(IRuleAttribute attr) : base(attr.Key, attr.DefaultValue)
        {
            // Text is aligned to the end of the field.
            TextAlignment = TextAlignment.End;
            _attr = attr;
        }

        /// <inheritdoc/>
        public string GetValueAsText() => Value;

        /// <inheritdoc/>
        public void Reset()
        {
            Value = _attr.DefaultValue;
        }
    }

    /// <summary>
    /// The initial value is the attribute default parsed with DateTime.TryParse, falling back to
    /// the current time; Reset returns to that value captured at construction, not to a new current
    /// time.
    /// </summary>
    private sealed class DateAttributeEntryRow : DateTimeRow, IAttributeRow
    {
        private readonly IRuleAttribute _attr;
        private readonly DateTime _defaultValue;

        /// <inheritdoc/>
        public bool IsMandatory => _attr.IsMandatory;

        /// <inheritdoc/>
        public string Key => _attr.Key;

        /// <summary>
        /// The DateTime.Now given to the base constructor is replaced with _defaultValue at the end
        /// of this constructor.
        /// </summary>
        public DateAttributeEntryRow(IRuleAttribute attr) : base(attr.Key, DateTime.Now)
        {
            _attr = attr;

            if (!DateTime.TryParse(attr.DefaultValue, out _defaultValue))
            {
                _defaultValue = DateTime.Now;
            }
            Value = _defaultValue;
        }

        /// <inheritdoc/>
        public string GetValueAsText()
        {
            // Rows built by RetrieveRuleAttributesAsync always have a DateFormat, so this fallback
            // applies only to rows created another way; the chosen pattern is passed to
            // DateTime.ToString.
            var format = "yyyy-MM-dd";
            if (!string.IsNullOrEmpty(_attr.DateFormat))
            {
                format = _attr.DateFormat;
            }
            return Value.ToString(format);
        }

        /// <inheritdoc/>
        public void Reset() => Value = _defaultValue;
    }
}
