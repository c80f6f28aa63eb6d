namespace Tekla.BIM.Geometry
{
    /// <summary>
    /// Tells on which side of a plane a point lies.
    /// </summary>
    public enum PlaneSideClassification
    {
        /// <summary>
        /// The point lies on the plane.
        /// </summary>
        OnPlane,

        /// <summary>
        /// The point lies on the side the plane normal points to.
        /// </summary>
        InFront,

        /// <summary>
        /// The point lies on the side opposite to the plane normal.
        /// </summary>
        InBack
    }
}
