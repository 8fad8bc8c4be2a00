/*
 * Holds Min and Max corners and renders them as a JSON property rather than a whole object: a
 * quoted name, then an object holding two coordinate arrays, which ViewPoint appends after a
 * comma.
 */
using System.Windows.Media.Media3D;

namespace RenreRio.Sync.Model
{
    public class SectionBox
    {
        private readonly LpMetadata _metadata;

        public Point3D Min { get; }

        public Point3D Max { get; }

        public SectionBox(Point3D min, Point3D max)
        {
            _metadata = new LpMetadata();
            Min = min;
            Max = max;
        }

        public override string ToString()
        {
            return $"\"{_metadata.ViewPointFields.SectionBox}\":{{\"{_metadata.ViewPointFields.SectionBoxMin}\":{Min.ToJsonString()},\"{_metadata.ViewPointFields.SectionBoxMax}\":{Max.ToJsonString()}}}";
        }
    }
}
