using System.Collections.Generic;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels;

/// <summary>
/// Parameters to pass to the <see cref="SelectPersonsViewModel" /> to configure
/// how the user can select persons.
/// </summary>
public class SelectPersonParams
{
    /// <summary>
    /// The title that should be shown on top.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Indicates whether the user should be able to select multiple persons.
    /// If false there will be a single select checkbox, otherwise on.
    /// </summary>
    public bool AllowMultiSelect { get; set; }

    /// <summary>
    /// Indicates whether it is required for the user to make a selection.
    /// If this is false an empty result might be returned even if
    /// AllowMultiSelect is false.
    /// </summary>
    public bool AllowSingleSelect { get; set; }

    /// <summary>
    /// If non-empty the user can only select among persons that match the
    /// given assessment mode.
    /// </summary>
    public IList<AssessmentDefaultShowMode> AllowedShowModes { get; set; }

    /// <summary>
    /// If non-empty the user can only select among persons that match the
    /// given role ids.
    /// </summary>
    public IList<int> AllowedRoleIds { get; set; }

    /// <summary>
    /// If non-empty the user can only select among the given person ids.
    /// </summary>
    public IList<int> AllowedPersonIds { get; set; }

    /// <summary>
    /// If non-empty the user cannot select among the given person ids.
    /// </summary>
    public IList<int> DisallowedPersonIds { get; set; }

    /// <summary>
    /// The text to display on the select button.
    /// </summary>
    public string SelectText { get; set; }

    /// <summary>
    /// Xamarin: If specified will filter what persons show in the view.
    /// </summary>
    public PersonFilterOptions FilterOptions { get; set; }

    /// <summary>
    /// Optional. A list of persons that should be selected at the start.
    /// </summary>
    public IList<int> SelectedPersonIds { get; set; }

    /// <summary>
    /// If true the multiselect button will be enabled from the start,
    /// otherwise it will default to single select.
    /// </summary>
    public bool IsMultiSelectEnabled { get; set; }

    /// <summary>
    /// If true it will be allowed to not select any person. In this case
    /// the SelectPersons function will return false.
    /// </summary>
    public bool AllowNoPersonSelection { get; set; }

    /// <summary>
    /// Creates a new object with initialized properties.
    /// </summary>
    public SelectPersonParams()
    {
        // Set explicitly even though false is the bool default, so the constructor states that
        // choosing nobody is off unless a caller turns it on.
        AllowNoPersonSelection = false;
        // Title and SelectText start as empty strings rather than null, so a caller that sets
        // neither still hands over non-null text.
        Title = string.Empty;
        // Only AllowedShowModes and SelectedPersonIds get empty lists here. AllowedRoleIds,
        // AllowedPersonIds, DisallowedPersonIds and FilterOptions stay null until a caller sets
        // them, so readers of those members see null, not an empty list, when no limit was given.
        AllowedShowModes = new List<AssessmentDefaultShowMode>();
        SelectText = string.Empty;
        // An empty list means no person starts selected; callers may add ids to this list or
        // replace it.
        SelectedPersonIds = new List<int>();
    }
}
