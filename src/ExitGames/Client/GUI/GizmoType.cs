namespace ExitGames.Client.GUI
{
    /// <summary>
    /// Shapes a gizmo can be drawn with.
    /// </summary>
    public enum GizmoType
    {
        /// <summary>
        /// Explicit values keep the shapes stable if reordered.
        /// </summary>
        WireSphere = 0,
        Sphere = 1,
        WireCube = 2,
        Cube = 3
    }
}
