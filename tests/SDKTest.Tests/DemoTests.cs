/*
 * Each test starts the demo through Demo with a list of simulated devices, waits for its windows,
 * types keys into them and checks the printed lines and saved point cloud files. Demo.Next takes
 * output lines in order, so every call looks only past the line the previous call returned, and
 * the expected prefixes in each test must follow the order the demo prints them. Point cloud sizes
 * are read back from the POINTS header of each file that SavedFile reports.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace SDKTest.Tests
{
    /// <summary>
    /// The demo's jobs, used as its users use them: started against the camera stand-in, keys
    /// typed into its windows, its output and files read.
    /// </summary>
    public class DemoTests
    {
        [Fact]
        public void StartsListsEachCameraShowsItsStreamsAndStopsOnEsc()
        {
            using var demo = new Demo("CS20_SINGLE,CS30_DUAL");
            Assert.Matches("^SDKVersion:.+", demo.Next("SDKVersion:"));
            // The plain FrameType0 prefix also matches the line with ",Resolution0:", so it must
            // come first; otherwise it would take that line and the next search would miss.
            foreach (string prefix in new[] {
                "Device1 1: ID = 1, Type = SYDEVICETYPE_CS20_SINGLE", "SN0:", "HWVersion0:",
                "FrameType0:SYSUPPORTTYPE_DEPTH", "FrameType0:SYSUPPORTTYPE_DEPTH,Resolution0:",
                "Device1 2: ID = 2, Type = SYDEVICETYPE_CS30_DUAL", "SN1:", "HWVersion1:",
                "FrameType0:SYSUPPORTTYPE_DEPTH", "FrameType0:SYSUPPORTTYPE_DEPTH,Resolution0:",
                "FrameType1:SYSUPPORTTYPE_RGB", "FrameType1:SYSUPPORTTYPE_RGB,Resolution0:" })
                Assert.Matches(".+:.+", demo.Next(prefix));
            // Window names end with the device number; only the second camera here has an RGB
            // window.
            foreach (string window in new[] { "depth_1", "ir_1", "depth_2", "ir_2", "RGB_2" })
                demo.Window(window);

            // One Escape stops both cameras, so two StopStreaming lines are awaited before the
            // exit code is checked.
            demo.Key("depth_1", "Escape");
            demo.Next("StopStreaming Success");
            demo.Next("StopStreaming Success");
            Assert.Equal(0, demo.WaitForExit());
            Assert.DoesNotContain(demo.Output, line => line.Contains("errorcode"));
        }

        /// <summary>
        /// With the empty list the expected text is only the prefix, so any error code passes
        /// StartsWith.
        /// </summary>
        [Theory]
        [InlineData("", "FindDevice errorcode: ")]
        [InlineData("CS99", "FindDevice errorcode: SYERRORCODE_UNKOWNDEVICETYPE")]
        public void WithNoCameraFoundPrintsTheFindDeviceErrorAndEnds(string devices, string error)
        {
            using var demo = new Demo(devices);
            Assert.StartsWith(error, demo.Next("FindDevice errorcode"));
            Assert.Equal(0, demo.WaitForExit());
            Assert.DoesNotContain(demo.Output, line => line.StartsWith("Device1"));
        }

        [Fact]
        public void EachDeviceTypeStartsItsOwnStreamAndHRaisesOnlyTheTypesItServes()
        {
            using var demo = new Demo("CS20_DUAL,CS20_P,CS30_SINGLE,CS40,CS40PRO");
            foreach (string window in new[] { "depth_1", "ir_1", "depth_2", "depth_3", "ir_3", "RGB_3", "depth_4", "depth_5", "ir_5" })
                demo.Window(window);
            // One P saves one file per camera, read back in device order; only device 2 stays at
            // 320 by 240 after H.
            demo.Key("depth_1", "H");
            demo.Key("depth_1", "P");
            foreach (int size in new[] { 640 * 480, 320 * 240, 640 * 480, 640 * 480, 640 * 480 })
                Assert.Equal(size, Points(SavedFile(demo)));
            Assert.DoesNotContain(demo.Output, line => line.Contains("errorcode"));
        }

        [Fact]
        public void LAndHSetTheLowAndHighDepthResolution()
        {
            using var demo = new Demo("CS30_DUAL");
            // L then P must give the low size; H then P must give the high size again.
            demo.Key("depth_1", "L");
            demo.Key("depth_1", "P");
            Assert.Equal(320 * 240, Points(SavedFile(demo)));
            demo.Key("depth_1", "H");
            demo.Key("depth_1", "P");
            Assert.Equal(640 * 480, Points(SavedFile(demo)));
            Assert.DoesNotContain(demo.Output, line => line.Contains("errorcode"));
        }

        [Fact]
        public void UAndDStepTheIntegralTimeBy100UpToTheEndsOfItsRange()
        {
            using var demo = new Demo("CS20_SINGLE");
            foreach (var (key, step, end) in new[] { ("U", 100, "Max"), ("D", -100, "Min") })
            {
                // Holds the value the last Set reported, so the next Get can be checked against
                // it.
                int? set = null;
                for (int press = 0; ; press++)
                {
                    // Caps the presses at 30, so a range end that is never reached fails instead
                    // of looping forever.
                    Assert.True(press < 30, $"{key} never reached the {end}");
                    demo.Key("depth_1", key);
                    string range = demo.Next("GetIntegralTimeRange success");
                    // The minimum is cut out of the "IntegralTimeMin:" field, while Value takes
                    // the maximum because it is the text after the last colon.
                    int min = int.Parse(range.Split("IntegralTimeMin:")[1].Split(' ')[0]);
                    int max = Value(range);
                    int time = Value(demo.Next("GetIntegralTime success"));
                    if (set != null) Assert.Equal(set, time);
                    // At the end of the range no Set line follows; the demo prints "already be
                    // Max" or "Min" instead, which is awaited after the loop.
                    if (time == (step > 0 ? max : min)) break;
                    set = Value(demo.Next("SetIntegralTime success"));
                    // The step is clamped to the range, e.g. time 950, step 100 and max 1000 must
                    // set 1000.
                    Assert.Equal(Math.Clamp(time + step, min, max), set);
                }
                demo.Next("IntegralTime already be " + end);
            }
            Assert.DoesNotContain(demo.Output, line => line.Contains("errorcode"));
        }

        [Fact]
        public void FMAndIToggleFilterMirrorAndFlip()
        {
            using var demo = new Demo("CS20_SINGLE");
            foreach (var (key, name) in new[] { ("F", "Filter"), ("M", "Mirror"), ("I", "Flip") })
            {
                demo.Key("depth_1", key);
                // Takes the text after the first colon, e.g. "GetFilter success, Filter:True"
                // gives true.
                bool read = bool.Parse(demo.Next($"Get{name} success").Split(':')[1]);
                Assert.Equal($"Set{name} success, {name}:{!read}", demo.Next($"Set{name} success"));
                // The lower-case letter, typed without shift, does the same.
                demo.Key("depth_1", key.ToLowerInvariant());
                Assert.Equal($"Get{name} success, {name}:{!read}", demo.Next($"Get{name} success"));
                Assert.Equal($"Set{name} success, {name}:{read}", demo.Next($"Set{name} success"));
            }
            Assert.DoesNotContain(demo.Output, line => line.Contains("errorcode"));
        }

        [Fact]
        public void PSavesOnePointCloudFilePerCamera()
        {
            // A locale whose decimal separator is a comma: the file keeps the point all the same.
            using var demo = new Demo("CS20_SINGLE,CS30_DUAL", "de_DE.UTF-8");
            // Waiting for RGB_2 makes sure the second camera is showing frames before P is
            // pressed.
            demo.Window("RGB_2");
            demo.Key("depth_1", "P");
            string folder = Path.Combine(demo.WorkDir, "pcldata");
            foreach (var (device, size) in new[] { (1, 320 * 240), (2, 640 * 480) })
            {
                string path = SavedFile(demo);
                Assert.Equal(folder, Path.GetDirectoryName(path));
                Assert.StartsWith($"{device}_PointCloudData_", Path.GetFileName(path));
                string[] lines = File.ReadAllLines(path);
                // The first 11 lines are the PCD header; each later line is one point.
                Assert.Equal(new[] {
                    "# .PCD v0.7 - Point Cloud Data file format", "VERSION 0.7", "FIELDS x y z rgb",
                    "SIZE 4 4 4 4", "TYPE F F F U", "COUNT 1 1 1 1", $"WIDTH {size}", "HEIGHT 1",
                    "VIEWPOINT 0 0 0 1 0 0 0", $"POINTS {size}", "DATA ascii" }, lines.Take(11));
                Assert.Equal(size, lines.Length - 11);
                var points = lines.Skip(11).Select(line => line.Split(' ')).ToList();
                Assert.All(points, p =>
                {
                    Assert.Equal(4, p.Length);
                    Assert.All(p.Take(3), n => Number(n));
                    // rgb must fit in 24 bits.
                    Assert.InRange(uint.Parse(p[3]), 0u, 0xFFFFFFu);
                });
                Assert.Contains(points, p => Number(p[2]) != 0);
                // rgb is 0x00RRGGBB, and the stand-in colours the nearest depths red.
                uint nearest = uint.Parse(points.MinBy(p => Number(p[2]))![3]);
                // nearest >> 16 is the red byte and & 0xFF the blue byte; red must outweigh blue.
                Assert.True(nearest >> 16 > (nearest & 0xFF), $"nearest point's rgb {nearest:X6} is not red");
            }
            // Exactly one file per camera, nothing more.
            Assert.Equal(2, Directory.GetFiles(folder).Length);
        }

        [Fact]
        public void ALeftClickInAWindowPrintsThePixel()
        {
            using var demo = new Demo("CS20_SINGLE");
            demo.Click("depth_1", 37, 52);
            Assert.Equal("x:37 y:52", demo.Next("x:"));
        }

        /// <summary>
        /// Parses with the invariant culture, so a comma written under the German locale would fail
        /// here.
        /// </summary>
        static float Number(string text) => float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>
        /// A line ending in ":1200" gives 1200.
        /// </summary>
        static int Value(string line) => int.Parse(line.Substring(line.LastIndexOf(':') + 1));

        /// <summary>Waits for the next point cloud the demo saves and returns its path.</summary>
        static string SavedFile(Demo demo) => demo.Next("File saved to: ").Substring("File saved to: ".Length);

        /// <summary>
        /// Single fails when the header has no POINTS line or more than one.
        /// </summary>
        static int Points(string path) =>
            int.Parse(File.ReadLines(path).Single(line => line.StartsWith("POINTS ")).Substring("POINTS ".Length));
    }
}
