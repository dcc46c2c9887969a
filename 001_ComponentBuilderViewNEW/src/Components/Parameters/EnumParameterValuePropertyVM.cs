/*
 * Exposes an enum parameter's selected taxonomy entry, and the entries it may choose from, for
 * binding. The choices are the children of the parameter's parent taxonomy entry. The constructor
 * subscribes to that child collection, so additions and removals re-raise `Items`. When the
 * parameter's parent reference changes, the subscription moves from the old collection to the new
 * one. `Dispose` detaches the current subscription.
 */
using ComponentBuilder.ViewNEW.Services;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Utils;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// VM for project (shared or project) taxonomy values
    /// </summary>
    public class EnumParameterValuePropertyVM : BaseParameterValuePropertyVM
    {
        /// <summary>
        /// Only a `Value` change on the parameter is forwarded, as a `Value` notification on this
        /// view model.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(TypedParameter.Value), new List<string>(){ nameof(Value) } },
        };

        /// <summary>
        /// Kept so the handler can be detached from the collection it was attached to, even after
        /// the parameter points to a new parent.
        /// </summary>
        private SimTaxonomyEntryReference currentParentReference;



        private SimEnumParameter TypedParameter { get { return (SimEnumParameter)this.Parameter; } }

        /// <summary>
        /// Taxonomy value
        /// </summary>
        public SimTaxonomyEntryReference Value
        {
            get { return TypedParameter.Value; }
            set { TypedParameter.Value = value; }
        }

        /// <summary>
        /// All possible taxonomy values
        /// </summary>
        public IEnumerable<SimTaxonomyEntry> Items;

        /// <summary>
        /// Create a new <see cref="EnumParameterValuePropertyVM"/>
        /// </summary>
        /// <param name="parameter">The edited parameter</param>
        /// <param name="mainWindowVM">The main window VM for internal communication</param>
        /// <param name="usersManager">The users manager</param>
        public EnumParameterValuePropertyVM(SimEnumParameter parameter, MainWindowContent.MainWindowVM mainWindowVM,
            SimUsersManager usersManager) : base(parameter, mainWindowVM, usersManager)
        {
            // The parameter must have a parent reference with a target at construction, or this
            // throws `NullReferenceException`.
            currentParentReference = TypedParameter.ParentTaxonomyEntryRef;
            currentParentReference.Target.Children.CollectionChanged += Children_CollectionChanged;
            Items = TypedParameter.ParentTaxonomyEntryRef.Target.Children;
        }

        private void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the child collection re-raises `Items`, so bindings re-read the whole
            // list.
            NotifyPropertyChanged(nameof(Items));
        }

        /// <inheritdoc />
        protected override void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);

            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                propertyTranslation[e.PropertyName].ForEach(x => NotifyPropertyChanged(x));
            }

            if (e.PropertyName == nameof(TypedParameter.ParentTaxonomyEntryRef))
            {
                if (currentParentReference != null)
                {
                    // Without detaching, the old collection would keep calling this handler and
                    // would keep the view model referenced.
                    currentParentReference.Target.Children.CollectionChanged -= Children_CollectionChanged;
                }

                currentParentReference = TypedParameter.ParentTaxonomyEntryRef;
                Items = TypedParameter.ParentTaxonomyEntryRef.Target.Children;

                if (currentParentReference != null)
                {
                    currentParentReference.Target.Children.CollectionChanged += Children_CollectionChanged;
                }

                // `Items` was reassigned above, so bindings must be told to read the new
                // collection.
                NotifyPropertyChanged(nameof(Items));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing the reference after detaching makes a repeated `Dispose` skip the
            // unsubscribe.
            if (!IsDisposed && currentParentReference != null)
            { 
                currentParentReference.Target.Children.CollectionChanged -= Children_CollectionChanged;
                currentParentReference = null;
            }
            base.Dispose(disposing);
        }
    }
}
