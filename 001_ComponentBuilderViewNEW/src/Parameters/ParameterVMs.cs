using ComponentBuilder.ViewNEW.Components.Parameters;
using ComponentBuilder.ViewNEW.Errors;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// Base class for parameters in the parameter list
    /// </summary>
    public abstract class BaseParameterListVM : BaseTreeViewItemVM, IDisposable
    {
        /// <summary>
        /// Gets the parameter list
        /// </summary>
        public ParameterListVM ParameterListVM { get; private set; }

        private ListItemErrorState errorState;
        /// <summary>
        /// Indicates whether the component has an error, warning or noneerror
        /// </summary>
        public ListItemErrorState ErrorState
        {
            get { return this.errorState; }
            set
            {
                this.errorState = value;
                this.NotifyPropertyChanged(nameof(this.ErrorState));
                this.NotifyPropertyChanged(nameof(this.HasError));
                this.NotifyPropertyChanged(nameof(this.HasWarning));
            }
        }
        /// <summary>
        /// Checks if the component has an error
        /// </summary>
        public bool HasError => this.ErrorState == ListItemErrorState.Error;
        /// <summary>
        /// Checks if the component has a warning
        /// </summary>
        public bool HasWarning => this.ErrorState == ListItemErrorState.Warning;

        private ObservableCollection<ParameterListErrorVM> errors;
        /// <summary>
        /// List of Parameter list errors
        /// </summary>
        public ObservableCollection<ParameterListErrorVM> Errors
        {
            get { return this.errors; }
            protected set { this.errors = value; NotifyPropertyChanged(nameof(Errors)); }
        }

        ///<summary>
        /// View onto the errors list containing load/save errors for the selected component 
        ///</summary>     
        public ICollectionView ErrorsView { get; private set; }
        private class ErrorsListSorter : IComparer
        {
            /// <summary>
            /// Lower numbers sort first, so errors come before warnings and warnings before entries
            /// without a state.
            /// </summary>
            private static readonly Dictionary<ListItemErrorState, int> statePriority = new Dictionary<ListItemErrorState, int>()
            {
                { ListItemErrorState.None, 2 },
                { ListItemErrorState.Warning, 1 },
                { ListItemErrorState.Error, 0 }
            };
            public int Compare(object x, object y)
            {
                ParameterListErrorVM solverErrorX = x as ParameterListErrorVM;
                ParameterListErrorVM solverErrorY = y as ParameterListErrorVM;
                // If only one of the two items is a ParameterListErrorVM, the other reference is
                // null and the next line throws. Both items need to be error VMs.
                if (solverErrorX != null || solverErrorY != null)
                {
                    if (solverErrorX.State != solverErrorY.State)
                    {
                        // The difference between priorities is the comparison result. For example,
                        // Error (0) against Warning (1) gives -1, so the error sorts first.
                        return statePriority[solverErrorX.State] - statePriority[solverErrorY.State];
                    }
                    else
                    {
                        // Ordinal comparison gives the same message order in every culture.
                        return String.CompareOrdinal(solverErrorX.Message, solverErrorY.Message);
                    }
                }
                // Items that are not error VMs are treated as equal and keep their relative order.
                return 0;
            }
        }

        /// <summary>
        /// Creates a new BaseParameterListVM
        /// </summary>
        /// <param name="parameterListVM"></param>
        public BaseParameterListVM(ParameterListVM parameterListVM)
        {
            this.ParameterListVM = parameterListVM;            

            this.Errors = new ObservableCollection<ParameterListErrorVM>();

            // The default view of an ObservableCollection is a ListCollectionView, which is needed
            // here because CustomSort exists only on that type.
            ListCollectionView view = CollectionViewSource.GetDefaultView(this.Errors) as ListCollectionView;

            // CustomSort is applied to the view only, so Errors keeps its insertion order while
            // the UI shows entries sorted by severity.
            view.CustomSort = new ErrorsListSorter();            

            this.ErrorsView = view;
        }

        /// <summary>
        /// Gets the selected parameters
        /// </summary>
        /// <param name="resultList"></param>
        /// <returns></returns>
        public abstract List<BaseParameterListVM> GetSelectedItems(List<BaseParameterListVM> resultList);

        /// <summary>
        /// Updates the errors
        /// </summary>
        public abstract void UpdateErrors();

        /// <summary>
        /// Indicates whether this object has been disposed
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Disposes this object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
        /// <summary>
        /// Internal dispose method to unsubscripe events
        /// </summary>
        /// <param name="disposing">True if this method is called by the user, false if called by the garbage collector</param>
        protected virtual void Dispose(bool disposing)
        {
            // This only records the disposed state. Subclasses must unsubscribe before calling the
            // base method, because they check IsDisposed to avoid unsubscribing twice.
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// View Model for a ParameterListParameter item
    /// </summary>
    public class ParameterListDoubleParameterVM : BaseParameterListVM
    {
        private MainWindowVM mainWindowVM;

        private SimTaxonomyEntry currentTaxonomyEntry;

        /// <summary>
        /// The encapsulated doubled parameter
        /// </summary>
        public virtual SimDoubleParameter Parameter { get; protected set; }

        /// <summary>
        /// Display/Edit name of the parameter
        /// </summary>
        public string Name
        {
            // Without a taxonomy entry, the plain name string is shown. Assigning a value always
            // replaces any taxonomy entry with a plain string.
            get { return TaxonomyLocalizationUtils.GetDisplayName(this.Parameter.NameTaxonomyEntry, null); }
            set { this.Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(value); NotifyPropertyChanged(nameof(Name)); }
        }

        /// <summary>
        /// Display/Edit category of the parameter
        /// </summary>
        public SimCategory Category => this.Parameter.Category;

        /// <summary>
        /// Display/Edit propagation of the parameter
        /// </summary>
        public SimInfoFlow Propagation => this.Parameter.Propagation;

        /// <summary>
        /// Display/Edit value tooltip of the parameter
        /// </summary>
        public string ValueTooltip => string.Format(CultureInfo.InvariantCulture, Lang.CM_PARAMETER_TOOLTIP_FORMAT, this.Parameter.Value, this.Parameter.ValueMin, this.Parameter.ValueMax, this.Parameter.Unit);

        /// <summary>
        /// Display/Edit value of the parameter
        /// </summary>
        public double Value
        {
            get => this.Parameter.Value;
            set => this.Parameter.Value = value;
        }

        /// <summary>
        /// Display/Edit value source of the parameter, if it is defined by a multi value field
        /// </summary>
        public SimMultiValue MultiValueSource => (this.Parameter.ValueSource as SimMultiValueParameterSource)?.ValueField;


        /// <summary>
        /// Indicates whether the user is able to change the parameters value
        /// </summary>
        public bool IsValueEditable => true;

        /// <summary>
        /// Indicates whether the user is able to change the parameters name
        /// </summary>
        public bool IsNameEditable => true;

        /// <summary>
        /// Display/Edit description
        /// </summary>
        public string Description => this.Parameter.Description;

        /// <summary>
        /// First line of the description
        /// </summary>
        public string DescriptionFirstLine => string.IsNullOrEmpty(this.Parameter.Description) ? this.Parameter.Description : this.Parameter.Description.Split(new string[] { Environment.NewLine }, 2, StringSplitOptions.RemoveEmptyEntries).First();

        /// <summary>
        /// Checks, whether the parameter has a taxonomy entry
        /// </summary>
        public bool HasTaxonomyEntry => this.Parameter.NameTaxonomyEntry.HasTaxonomyEntry;

        /// <summary>
        /// Generates the tooltip of the taxonomy entry for this parameter
        /// </summary>
        public string TaxonomyEntryTooltip
        {
            get
            {
                if (!this.HasTaxonomyEntry)
                { return ""; }

                // The tooltip uses the UI culture, unlike Name, which passes no culture.
                CultureInfo culture = LocalizationProvider.Instance.UICulture;

                SimTaxonomyEntry taxonomyEntry = this.Parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target;
                SimTaxonomyLocalizationEntry localization = taxonomyEntry.Localization.Localize(culture);

                string result = localization.Name;
                if (!string.IsNullOrEmpty(localization.Description))
                { result += "\n" + localization.Description; }

                // Walking up the parents prepends each ancestor's name, so the result reads
                // root/child/leaf. Only the leaf's description is included.
                while (taxonomyEntry.Parent != null)
                {
                    taxonomyEntry = taxonomyEntry.Parent;
                    localization = taxonomyEntry.Localization.Localize(culture);

                    result = localization.Name + "/" + result;
                };

                // The taxonomy name is placed first. For example, a leaf B under parent A in
                // taxonomy T gives "T/A/B".
                result = taxonomyEntry.Taxonomy.Localization.Localize(culture).Name + "/" + result;

                return result;
            }
        }

        /// <summary>
        /// The parameter factory of the parameter
        /// </summary>
        public ParameterFactory ParameterFactory { get; internal set; }

        /// <summary>
        /// The viewmodel for editing the parameter and its properties
        /// </summary>
        public BaseParameterPropertyVM ParameterPropertyVM { get; private set; }

        /// <summary>
        /// Command for duplicating the parameter
        /// </summary>
        public LCommand DuplicateCommand { get; private set; }

        /// <summary>
        /// Command for deleting the parameter
        /// </summary>
        public LCommand DeleteCommand { get; private set; }

        /// <summary>
        /// Create a new <see cref="ParameterListDoubleParameterVM"/>
        /// </summary>
        /// <param name="parameter">The associated double parameter</param>
        /// <param name="parameterListVM">The parameter list vm</param>
        /// <param name="mainWindowVM">The main window vm</param>
        /// <param name="parameterFactory">The parameter factory of the parameter</param>
        /// <param name="usersManager">The users manager</param>
        public ParameterListDoubleParameterVM(SimDoubleParameter parameter, ParameterListVM parameterListVM, MainWindowVM mainWindowVM, ParameterFactory parameterFactory, SimUsersManager usersManager)
            : base(parameterListVM)
        {
            this.Parameter = parameter;
            this.mainWindowVM = mainWindowVM;
            this.ParameterFactory = parameterFactory;

            // Both subscriptions made here are removed in Dispose. Without that, the parameter
            // would keep this VM alive.
            this.Parameter.PropertyChanged += Parameter_PropertyChanged;

            if (this.HasTaxonomyEntry)
            {
                // The entry is cached so its handler can be detached later, after
                // NameTaxonomyEntry has already changed to a new entry.
                this.currentTaxonomyEntry = this.Parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target;
                this.currentTaxonomyEntry.PropertyChanged += this.CurrentTaxonomyEntry_PropertyChanged;
            }

            this.DuplicateCommand = new LCommand((x) => this.OnDuplicateCommand());
            this.DeleteCommand = new LCommand((x) => this.OnDeleteCommand());

            // No parent notification is sent during construction, unlike the public UpdateErrors.
            this.UpdateErrors(false);
        }

        private void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This maps each model property name to the VM properties that depend on it, so
            // bindings refresh.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                propertyTranslation[e.PropertyName].ForEach(x => NotifyPropertyChanged(x));
            }

            if (e.PropertyName == nameof(SimBaseParameter.State))
            { this.UpdateErrors(); }

            if (e.PropertyName == nameof(SimDoubleParameter.NameTaxonomyEntry))
            {
                this.NotifyPropertyChanged(nameof(this.HasTaxonomyEntry));
                this.NotifyPropertyChanged(nameof(this.TaxonomyEntryTooltip));

                // The old entry is unsubscribed before subscribing to the new one, so no stale
                // handler keeps firing.
                if (this.currentTaxonomyEntry != null)
                    this.currentTaxonomyEntry.PropertyChanged -= this.CurrentTaxonomyEntry_PropertyChanged;

                if (this.HasTaxonomyEntry)
                {
                    this.currentTaxonomyEntry = this.Parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target;
                    this.currentTaxonomyEntry.PropertyChanged += this.CurrentTaxonomyEntry_PropertyChanged;
                }
                else
                { this.currentTaxonomyEntry = null; }
            }
        }

        private void CurrentTaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A localization change alters both the displayed name and the tooltip path.
            if (e.PropertyName == nameof(SimTaxonomyEntry.Localization))
            {
                this.NotifyPropertyChanged(nameof(this.Name));
                this.NotifyPropertyChanged(nameof(this.TaxonomyEntryTooltip));
            }
        }

        /// <summary>
        /// Any new dependent VM property must be added here, otherwise its bindings stay stale.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimDoubleParameter.NameTaxonomyEntry), new List<string>() { nameof(Name) } },
            { nameof(SimDoubleParameter.Category), new List<string>() { nameof(Category) } },
            { nameof(SimDoubleParameter.Value), new List<string>() { nameof(Value), nameof(ValueTooltip) } },
            { nameof(SimDoubleParameter.Description), new List<string>() { nameof(Description), nameof(DescriptionFirstLine) } },
            { nameof(SimDoubleParameter.Propagation), new List<string>() { nameof(Propagation) } },
            { nameof(SimDoubleParameter.ValueSource), new List<string>() { nameof(MultiValueSource) } },
            { nameof(SimDoubleParameter.AllowedOperations), new List<string>() { nameof(IsValueEditable), nameof(IsNameEditable) } },
        };

        /// <inheritdoc />
        public override void UpdateErrors()
        {
            this.UpdateErrors(true);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // This guard makes a repeated Dispose call skip the unsubscription.
            if (!this.IsDisposed)
            {
                this.Parameter.PropertyChanged -= this.Parameter_PropertyChanged;
                if (this.currentTaxonomyEntry != null)
                { this.currentTaxonomyEntry.PropertyChanged -= this.CurrentTaxonomyEntry_PropertyChanged; }
            }

            base.Dispose(disposing);
        }

        private void UpdateErrors(bool notifyParent)
        {
            // The error list is rebuilt from scratch each time, so stale messages never remain.
            this.Errors.Clear();

            bool isError = false;
            bool isWarning = false;

            // The else-if chain reports only the first matching state, in the order NaN,
            // OutOfRange, HidesReference, InvalidSource.
            if (this.Parameter.State.HasFlag(SimParameterState.ValueCouldNotBeSet_NaN))
            {
                isWarning = true;
                this.Errors.Add(new ParameterListErrorVM(ListItemErrorState.Warning, Lang.CM_STATE_PARAM_NAN, this.ParameterListVM));
            }
            else if (this.Parameter.State.HasFlag(SimParameterState.ValueCouldNotBeSet_OutOfRange))
            {
                isError = true;
                this.Errors.Add(new ParameterListErrorVM(ListItemErrorState.Error, string.Format(Lang.CM_STATE_PARAM_OUTOFRANGE, this.Parameter.Value, this.Parameter.ValueMin, this.Parameter.ValueMax), this.ParameterListVM));
            }
            else if (this.Parameter.State.HasFlag(SimParameterState.HidesReference))
            {
                // This searches referenced components for a parameter with an equal name entry. If
                // none is found, the item's state becomes None even though the flag is set.
                var referencingComponent = this.Parameter.Component.ReferencedComponents.FirstOrDefault(x => x.Target != null && x.Target.Parameters.Any(p => p.NameTaxonomyEntry.Equals(this.Parameter.NameTaxonomyEntry)));
                if (referencingComponent != null)
                {
                    isWarning = true;

                    this.Errors.Add(new ParameterListErrorVM(ListItemErrorState.Warning, string.Format(Lang.CM_STATE_PARAM_HIDESREFERENCE, referencingComponent.Target.Name), this.ParameterListVM));
                }
            }
            else if (this.Parameter.State.HasFlag(SimParameterState.InvalidSource))
            {
                // InvalidSource marks the item as an error but adds no message to the list.
                isError = true;
            }

            if (isError)
            { this.ErrorState = ListItemErrorState.Error; }
            else if (isWarning)
            { this.ErrorState = ListItemErrorState.Warning; }
            else
            { this.ErrorState = ListItemErrorState.None; }
        }

        /// <inheritdoc />
        public override List<BaseParameterListVM> GetSelectedItems(List<BaseParameterListVM> resultList)
        {
            if (this.IsSelected)
            {
                resultList.Add(this);
            }
            return resultList;
        }

        private void OnDuplicateCommand()
        {
            // ToList takes a snapshot first, because duplicating or removing parameters can change
            // the selection while it is being iterated.
            foreach (var entry in this.ParameterListVM.SelectedParameters.ToList())
            {
                // Each command acts on the whole current selection, not just this item.
                entry.Duplicate();
            }
        }

        /// <summary>
        /// Duplicates the parameter
        /// </summary>
        public void Duplicate()
        {
            this.ParameterFactory.CopyRecord(this.Parameter);
        }

        private void OnDeleteCommand()
        {
            foreach (var entry in this.ParameterListVM.SelectedParameters.ToList())
            {
                entry.Remove();
            }
        }

        /// <summary>
        /// Removes the parameter
        /// </summary>
        public void Remove()
        {
            this.ParameterFactory.ParameterRecord.Remove(this.Parameter);
        }
    }

    /// <summary>
    /// VM for an error item of the parameter list
    /// </summary>
    public class ParameterListErrorVM : BaseListItemErrorVM
    {
        /// <summary>
        /// Command for going to the error
        /// </summary>
        public ICommand GoToCommand { get; private set; }

        private ParameterListVM parameterList;

        /// <summary>
        /// Creates a new <see cref="ParameterListErrorVM"/>
        /// </summary>
        /// <param name="state">The error state</param>
        /// <param name="message">The error message</param>
        /// <param name="parameterList">The parameter list</param>
        public ParameterListErrorVM(ListItemErrorState state, string message, ParameterListVM parameterList)
        {
            this.Message = message;
            this.State = state;
            this.parameterList = parameterList;
        }
    }

    /// <summary>
    /// A Regex based filter for <see cref="ParameterListVM"/>
    /// </summary>
    public class ParameterListRegexFilter : BaseRegexFilter<BaseParameterListVM>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ParameterListRegexFilter"/> class
        /// </summary>
        /// <param name="filter"></param>
        public ParameterListRegexFilter(Regex filter) : base(filter, null) { }
        /// <inheritdoc />
        protected override bool IsMatchInternal(BaseParameterListVM componentListItem)
        {
            // There is no taxonomy localization support here
            //  -> Only filter based on internal name and description
            if (componentListItem is ParameterListDoubleParameterVM parameter)
            {
                // Name is the displayed name. Description may be null, and it is then not matched
                // at all.
                return this.Filter.IsMatch(parameter.Name) || (parameter.Description != null && this.Filter.IsMatch(parameter.Description));
            }
            // Only double-parameter VMs can be filtered. Any other item type throws.
            throw new NotSupportedException("Type not supported");
        }
    }
}
