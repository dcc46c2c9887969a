using System;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Operations that may be performed on the geometry of a model
    /// </summary>
    [Flags]
    public enum GeometryOperationPermissions
    {
        /// <summary>
        /// No operation is allowed
        /// </summary>
        None = 0,
        /// <summary>
        /// Geometry may be created
        /// </summary>
        Create = 1,
        /// <summary>
        /// Geometry may be deleted
        /// </summary>
        DeleteGeometry = 2,
        /// <summary>
        /// Geometry may be moved, rotated or scaled
        /// </summary>
        EditGeometry = 4,
        /// <summary>
        /// Geometry may be renamed
        /// </summary>
        RenameGeometry = 8,
        /// <summary>
        /// The topology may be changed (e.g. edges reconnected)
        /// </summary>
        Reconnect = 16,
        /// <summary>
        /// Geometry may be merged or split
        /// </summary>
        MergeSplit = 32,
        /// <summary>
        /// Components may be placed on the geometry
        /// </summary>
        WritePlacements = 64,
        /// <summary>
        /// Properties (color, visibility, layer) may be changed
        /// </summary>
        Modify = 128,

        /// <summary>
        /// Geometry may be created and deleted
        /// </summary>
        AddRemoveDelete = Create | DeleteGeometry,
        /// <summary>
        /// Geometry may be created, deleted and reconnected
        /// </summary>
        AddRemoveReconnect = Create | DeleteGeometry | Reconnect,
        /// <summary>
        /// All operations which change the geometry itself
        /// </summary>
        WriteGeometry = Create | DeleteGeometry | EditGeometry | RenameGeometry | Reconnect | MergeSplit | Modify,
        /// <summary>
        /// All operations
        /// </summary>
        All = WriteGeometry | WritePlacements,
    }

    /// <summary>
    /// Operations that may be performed on the layers of a model
    /// </summary>
    [Flags]
    public enum LayerOperationPermissions
    {
        /// <summary>
        /// No operation is allowed
        /// </summary>
        None = 0,
        /// <summary>
        /// Layers may be created
        /// </summary>
        CreateLayer = 1,
        /// <summary>
        /// Layers may be deleted
        /// </summary>
        DeleteLayer = 2,
        /// <summary>
        /// Layers may be renamed
        /// </summary>
        EditLayer = 4,
        /// <summary>
        /// The color of layers may be changed
        /// </summary>
        ModifyColor = 8,
        /// <summary>
        /// Layers may be moved to another parent
        /// </summary>
        ChangeParent = 16,
        /// <summary>
        /// All edit operations
        /// </summary>
        AllEdit = EditLayer | ModifyColor | ChangeParent,
        /// <summary>
        /// All operations
        /// </summary>
        All = CreateLayer | DeleteLayer | AllEdit,
    }

    /// <summary>
    /// Operations that may be performed on a geometry model
    /// </summary>
    [Flags]
    public enum GeometryModelOperationPermissions
    {
        /// <summary>
        /// No operation is allowed
        /// </summary>
        None = 0,
        /// <summary>
        /// The name and other model information may be changed
        /// </summary>
        WriteModelInformation = 1,
        /// <summary>
        /// Other models may be linked into the model
        /// </summary>
        AllowLinkExternalModels = 2,
        /// <summary>
        /// Linked models may be removed from the model
        /// </summary>
        AllowUnlinkExternalModels = 4,
        /// <summary>
        /// All operations
        /// </summary>
        All = WriteModelInformation | AllowLinkExternalModels | AllowUnlinkExternalModels,
    }

    /// <summary>
    /// Stores which operations are allowed on a geometry model, its layers and its geometry
    /// </summary>
    public class OperationPermission
    {
        /// <summary>
        /// Permissions for the model itself
        /// </summary>
        public GeometryModelOperationPermissions ModelPermissions { get; }
        /// <summary>
        /// Permissions for the geometry of the model
        /// </summary>
        public GeometryOperationPermissions GeometryPermissions { get; }
        /// <summary>
        /// Permissions for the layers of the model
        /// </summary>
        public LayerOperationPermissions LayerPermissions { get; }

        /// <summary>
        /// No operation is restricted: every model, geometry and layer operation is allowed.
        /// New models and loaded models use this permission.
        /// </summary>
        public static OperationPermission None { get; } = new OperationPermission(GeometryModelOperationPermissions.All,
            GeometryOperationPermissions.All, LayerOperationPermissions.All);

        /// <summary>
        /// Initializes a new instance of the OperationPermission class
        /// </summary>
        /// <param name="modelPermissions">Permissions for the model</param>
        /// <param name="geometryPermissions">Permissions for the geometry</param>
        /// <param name="layerPermissions">Permissions for the layers</param>
        public OperationPermission(GeometryModelOperationPermissions modelPermissions, GeometryOperationPermissions geometryPermissions,
            LayerOperationPermissions layerPermissions)
        {
            this.ModelPermissions = modelPermissions;
            this.GeometryPermissions = geometryPermissions;
            this.LayerPermissions = layerPermissions;
        }
    }
}
