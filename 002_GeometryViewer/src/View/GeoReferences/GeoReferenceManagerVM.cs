/*
 * Keeps a flat list of view models for every geo reference across all loaded geometry models, and
 * tracks whether those references agree. It listens at two levels: changes to the model collection
 * and each model's Replaced event rebuild References completely, while each geometry's
 * GeoReferences collection patches the list item by item. Edits and deletions go through the
 * parent window's undo manager, and selection goes through its selection model. Consistency is
 * checked on a restartable timer, so a burst of reference changes leads to one validation, whose
 * result shows in ConsistencyText.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace GeometryViewer.View.GeoReferences
{
    public class GeoReferenceManagerVM : BaseDockWidgetVM
    {
        private ObservableCollection<GeoReferenceVM> references;
        public ObservableCollection<GeoReferenceVM> References
        {
            get => this.references;
            private set
            {
                this.references = value;
                this.NotifyPropertyChanged();
            }
        }

        public ICommand DeleteCommand { get; private set; }
        public ICommand SelectCommand { get; private set; }

        private MainWindowVM parentVM;


        private DispatcherTimer recalcTimer;
        private string consistencyError;

        public string ConsistencyText
        {
            get
            {
                // With no error recorded, the localized default text is shown; otherwise the error
                // message is inserted into the failure text.
                if (consistencyError == null)
                {
                    return string.Format(SIMULTAN.UI.Localize.LocalizationProvider.Instance.UICulture, SIMULTAN.Lang.GEO_REF_CONSISTENCY_TEXT);
                }
                else
                {
                    return string.Format(SIMULTAN.Lang.GEO_REF_CONSISTENTCY_FAILED, this.consistencyError);
                }
            }
        }


        /// <summary>
        /// Builds References first, then hooks every existing model so later reference changes
        /// patch the list, and finally validates once at once so ConsistencyText is right before
        /// any timer tick.
        /// </summary>
        public GeoReferenceManagerVM(MainWindowVM parentVM)
            : base("GeoReferenceManager", parentVM.ServiceProvider)
        {
            this.SelectedObjects = new ObservableCollection<GeoReferenceVM>();
            this.DeleteCommand = new LCommand((x) => OnDelete());
            this.SelectCommand = new LCommand((x) => OnSelect());

            this.parentVM = parentVM;

            this.Title = SIMULTAN.Lang.GEO_GEOREF_TITLE;

            this.References = new ObservableCollection<GeoReferenceVM>(
                parentVM.Models.SelectMany(m =>
                    m.Geometry.GeoReferences.Select(gr => new GeoReferenceVM(gr, this))));


            parentVM.Models.ForEach(x => {
                x.Replaced += GeometryModel_Replaced;
                // A null old geometry means this call only subscribes.
                ReplaceGeometryModel(null, x.Geometry);
            });

            parentVM.Models.CollectionChanged += Models_CollectionChanged;

            // 5 * 100 + 50 gives 550 ms; EvaluateConsistency restarts this interval on every call.
            this.recalcTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(5 * 100 + 50) };
            this.recalcTimer.Tick += RecalcTimer_Tick;

            this.EvaluateConsistencyInternal();
        }

        private void Models_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Reset, Replace or Move throw NotSupportedException
            // before References is rebuilt.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.Cast<GeometryModel>())
                    {
                        item.Replaced += GeometryModel_Replaced;
                        ReplaceGeometryModel(null, item.Geometry);
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.Cast<GeometryModel>())
                    {
                        item.Replaced -= GeometryModel_Replaced;
                        ReplaceGeometryModel(item.Geometry, null);
                    }
                    break;
                default:
                    throw new NotSupportedException("Operation not supported");
            }

            // Rebuilt from scratch, with new GeoReferenceVM instances for the references of all
            // remaining models.
            this.References = new ObservableCollection<GeoReferenceVM>(
                parentVM.Models.SelectMany(m =>
                    m.Geometry.GeoReferences.Select(gr => new GeoReferenceVM(gr, this))));
        }

        /// <summary>
        /// Moves the GeoReferences subscription from the old geometry to the new one, then rebuilds
        /// the list because the new geometry brings its own references.
        /// </summary>
        private void GeometryModel_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            ReplaceGeometryModel(e.OldGeometry, e.NewGeometry);

            this.References = new ObservableCollection<GeoReferenceVM>(
                parentVM.Models.SelectMany(m =>
                    m.Geometry.GeoReferences.Select(gr => new GeoReferenceVM(gr, this))));
        }

        /// <summary>
        /// Either side may be null, so the same method handles subscribe only, unsubscribe only and
        /// swap.
        /// </summary>
        private void ReplaceGeometryModel(GeometryModelData oldModel, GeometryModelData newModel)
        {
            if (oldModel != null)
            {
                oldModel.GeoReferences.CollectionChanged -= GeoReferences_CollectionChanged;
            }
            if (newModel != null)
            {
                newModel.GeoReferences.CollectionChanged += GeoReferences_CollectionChanged;
            }
        }

        /// <summary>
        /// Stopping after the evaluation makes the timer one-shot; it runs again only when
        /// EvaluateConsistency restarts it.
        /// </summary>
        private void RecalcTimer_Tick(object sender, EventArgs e)
        {
            this.EvaluateConsistencyInternal();
            this.recalcTimer.Stop();
        }

        /// <summary>
        /// Patches References in place: a removed item drops the view model wrapping that exact
        /// GeoReference, and each new item gets a fresh view model.
        /// </summary>
        private void GeoReferences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    this.References.RemoveWhere((x) => x.Reference == item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    this.References.Add(new GeoReferenceVM((GeoReference)item, this));
                }
            }

            //Delete all no longer existing references from the selection
            for (int i = 0; i < this.SelectedObjects.Count; i++)
            {
                if (!this.References.Contains(this.SelectedObjects[i]))
                {
                    // RemoveAt shifts the next item into slot i, so i is stepped back to check
                    // that slot again.
                    this.SelectedObjects.RemoveAt(i);
                    i--;
                }
            }

            //Update consistency
            this.EvaluateConsistency();
        }

        public ObservableCollection<GeoReferenceVM> SelectedObjects { get; private set; }


        /// <summary>
        /// The dialog is seeded from ReferencePoint X, Y, Z, and its result is written back as
        /// Longitude, Latitude, Height, so X holds longitude and Y holds latitude. Only a true
        /// dialog result registers the undoable property change.
        /// </summary>
        public void StartEdit(GeoReferenceVM geoRef)
        {
            if (geoRef == null) return;

            var model = new SetGeoReferenceDialogVM(geoRef.Reference.ReferencePoint.X, geoRef.Reference.ReferencePoint.Y,
                geoRef.Reference.ReferencePoint.Z, this.ServiceProvider);
            var dlg = new SetGeoReferenceDialog(model);
            dlg.Owner = this.parentVM.MainWindow;
            var res = dlg.ShowWindowDialog();

            if (res == true)
            {
                this.parentVM.UndoManager.Register(new PropertyUndoItem(geoRef.Reference, nameof(GeoReference.ReferencePoint),
                    new SimPoint3D(model.Longitude, model.Latitude, model.Height)));
            }
        }

        /// <summary>
        /// Works on a copy so the loop does not depend on SelectedObjects while removals are built
        /// and registered. All removals share one GroupUndoItem, so a single undo restores every
        /// deleted reference. Each reference is removed from the GeoReferences of the geometry its
        /// own vertex belongs to, so references from different models can be deleted together.
        /// </summary>
        private void OnDelete()
        {
            var selected = this.SelectedObjects.ToList();

            if (selected.Count > 0)
            {
                GroupUndoItem undo = new GroupUndoItem();
                foreach (var item in selected)
                {
                    undo.Items.Add(CollectionUndoItem.Remove(item.Reference.Vertex.ModelGeometry.GeoReferences, item.Reference));
                }

                this.parentVM.UndoManager.Register(undo);
            }
        }

        private void OnSelect()
        {
            //create local copy to prevent changes to selection to destroy the code
            var selected = this.SelectedObjects.ToList();

            // The viewport selection is cleared even when nothing is selected here, and the zoom
            // runs in both cases.
            this.parentVM.SelectionModel.Clear();
            if (selected.Count > 0)
            {
                selected.ForEach(x => this.parentVM.SelectionModel.Select(x.Reference.Vertex, false));
            }
            this.parentVM.ViewportVM.OnZoomSelected();
        }

        /// <summary>
        /// Stop followed by Start resets the countdown, so calls less than 550 ms apart keep
        /// postponing validation until changes pause.
        /// </summary>
        public void EvaluateConsistency()
        {
            this.recalcTimer.Stop();
            this.recalcTimer.Start();
        }

        /// <summary>
        /// Pairs every reference of all models as vertex position plus reference point and
        /// validates them together. A failed validation stores the localized inconsistency message,
        /// and an exception stores its own message.
        /// </summary>
        private void EvaluateConsistencyInternal()
        {
            try
            {
                var res = this.parentVM.Models.SelectMany(x => x.Geometry.GeoReferences)
                    .Select(x => new GeoRefPoint(x.Vertex.Position, x.ReferencePoint)).ToList()
                    .ValidateGeoReferences();
                if (res)
                {
                    this.consistencyError = null;
                }
                else
                {
                    this.consistencyError = SIMULTAN.Lang.GEO_GEOREF_INCONSISTENT;
                }

                this.NotifyPropertyChanged(nameof(ConsistencyText));
            }
            catch (Exception ex)
            {
                this.consistencyError = ex.Message;
            }
        }
    }
}
