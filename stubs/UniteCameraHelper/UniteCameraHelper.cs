// Stand-in for the AVer PTZ camera helper, which drives a device that isn't here. It simulates one attached
// camera, shared by every instance as the one physical camera is, and writes each new position to Trace.
using System.Diagnostics;

namespace UniteCameraHelper
{
    public class UniteCameraHelper
    {
        public enum Direction
        {
            up,
            down,
            left,
            right
        }

        public enum Zoom
        {
            zoomIn,
            zoomOut
        }

        private static readonly object Camera = new object();
        private static int _pan;
        private static int _tilt;
        private static int _zoom;

        public UniteCameraHelper()
        {
            CheckForCamera();
        }

        public bool AverCameraConnected { get; private set; }

        public void CheckForCamera()
        {
            AverCameraConnected = true;
        }

        public void move_camera(Direction direction)
        {
            lock (Camera)
            {
                switch (direction)
                {
                    case Direction.up:
                        _tilt++;
                        break;
                    case Direction.down:
                        _tilt--;
                        break;
                    case Direction.left:
                        _pan--;
                        break;
                    case Direction.right:
                        _pan++;
                        break;
                }
                TracePosition();
            }
        }

        public void zoom_camera(Zoom zoom)
        {
            lock (Camera)
            {
                _zoom += zoom == Zoom.zoomIn ? 1 : -1;
                TracePosition();
            }
        }

        private static void TracePosition()
        {
            Trace.WriteLine($"AVer camera: pan {_pan}, tilt {_tilt}, zoom {_zoom}");
        }
    }
}
