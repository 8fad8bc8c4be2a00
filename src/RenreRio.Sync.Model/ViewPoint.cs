/*
 * Describes a camera view by its position, its target and an optional SectionBox. ToString renders
 * it as a JSON object whose property names come from an LpMetadata instance and whose points use
 * Point3D.ToJsonString.
 */
using System.Windows.Media.Media3D;

namespace RenreRio.Sync.Model
{
    public struct ViewPoint
    {

        private readonly LpMetadata _metadata;

        public Point3D CameraPoint { get; }

        public Point3D CameraTarget { get; }

        public SectionBox SectionBox { get; }

        public ViewPoint(Point3D cameraPoint, Point3D cameraTarget, SectionBox sectionBox = null)
        {
            _metadata = new LpMetadata();
            CameraPoint = cameraPoint;
            CameraTarget = cameraTarget;
            SectionBox = sectionBox;
        }

        public override string ToString()
        {
            var currentCameraPoint = CameraPoint.ToJsonString();
            var currentTargetPoint = CameraTarget.ToJsonString();
            // A null box adds nothing; otherwise SectionBox.ToString supplies the name-and-object
            // pair, and the leading comma keeps the JSON valid.
            var sectionBox = this.SectionBox != null ? $",{this.SectionBox}" : string.Empty;
            return $"{{\"{_metadata.ViewPointFields.CameraPoint}\":{currentCameraPoint},\"{_metadata.ViewPointFields.TargetPoint}\":{currentTargetPoint}{sectionBox}}}";
        }
    }
}
