/*
 * Drives a depth-camera SDK from the console and shows its streams with OpenCV. Main initialises
 * the SDK, finds the devices, opens each one, prints its serial, hardware version and supported
 * frame types and resolutions, then sets resolutions and starts one stream type chosen by device
 * type. The started stream type is stored per device ID in a static map, which is the only link
 * between Main and ProcessFrameData: a device with no entry is never drawn. A polling loop passes
 * each streaming device's latest native frame pointer to ProcessFrameData, which slices the packed
 * buffer into raw, depth, IR or colour images and shows them in windows whose names must match
 * those made by CreateOpencvWindow. The same loop then reads one key to change resolution,
 * integration time, filter, mirror or flip, or to request a point-cloud file, and the order is
 * always InitSDK first, device calls in between and UnInitSDK last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using OpenCvSharp;
using System.Threading;
using System.IO;

namespace SDKTest
{
    
    /// <summary>
    /// Keeps all demo state in static fields keyed by device ID. Main writes the maps during setup
    /// and on key presses, and ProcessFrameData reads them from the same polling loop, so a flag
    /// set by a key is seen on the next frame that loop processes.
    /// </summary>
    public static class SYProgram
    {
        /// <summary>
        /// Stream type started for each device ID. Main adds an entry only after StartStreaming
        /// succeeds; ProcessFrameData uses it to choose between the aligned RGBD path and the
        /// per-frame path, and the L and H keys pass it back to ChangeStreaming.
        /// </summary>
        private static Dictionary<uint, Cyvelin.SYStreamType> g_mapStreamType = new Dictionary<uint, Cyvelin.SYStreamType>();
        /// <summary>
        /// Per-device point-cloud request. Main adds false for every found device, the P key sets
        /// it to true, and the depth branch of ProcessFrameData writes one PCD file and sets it
        /// back to false only after GetDepthPointCloud succeeds, so a failed conversion is tried
        /// again on the next depth frame.
        /// </summary>
        private static Dictionary<uint, Boolean> g_mapSavePCL = new Dictionary<uint, Boolean>();
        /// <summary>
        /// Per-device flag that Main seeds with false for each found device, in the same loop as
        /// the point-cloud flag.
        /// </summary>
        private static Dictionary<uint, Boolean> g_mapSaveDepthOrRAW = new Dictionary<uint, Boolean>();
        /// <summary>
        /// Last pixel clicked or dragged over, as recorded by on_mouse; the pair (-1, -1) means no
        /// point is held.
        /// </summary>
        private static Point curMousePoint = new Point(-1, -1);
        /// <summary>
        /// on_mouse as the delegate that Cv2.SetMouseCallback hands to native code; kept in a
        /// static field so the garbage collector does not free it while the windows are open.
        /// </summary>
        private static readonly MouseCallback g_onMouse = on_mouse;
        /// <summary>
        /// Mouse callback in OpenCV's handler signature. A left press, or a move while the flags
        /// are exactly LButton, prints the pixel and stores it; any other event whose flags are
        /// exactly LButton clears the point to (-1, -1). Flags are compared with ==, so a move with
        /// the left button plus a modifier flag such as CtrlKey matches neither branch and leaves
        /// the stored point unchanged.
        /// </summary>
        public static void on_mouse(MouseEventTypes @event, int x, int y, MouseEventFlags flags, IntPtr userData)
        {
            if (@event == MouseEventTypes.LButtonDown )
            {
                // Printing on every drag event means one line per reported mouse move while the
                // button is held.
                Console.WriteLine(string.Format("x:{0} y:{1}", x, y));
                curMousePoint = new Point(x, y);
            }
            else if (@event == MouseEventTypes.MouseMove && flags == MouseEventFlags.LButton)
            {
                Console.WriteLine(string.Format("x:{0} y:{1}", x, y));
                curMousePoint = new Point(x, y);
            }
            else
            {
                // Reached for events other than a left press or a qualifying move; only the exact
                // LButton flag value clears the point, any other combination keeps it.
                if (flags == MouseEventFlags.LButton)
                {
                    curMousePoint = new Point(-1, -1);
                }
            }
        }

        /// <summary>
        /// Creates the resizable windows that ProcessFrameData later draws into for one device and
        /// stream type. Each name is a stream prefix plus the device ID, for example depth_3 and
        /// ir_3 for the depth-and-IR stream on device 3. When bDestroyOld is true each case closes
        /// the windows of one neighbouring stream type only, not every other open window; Main
        /// always calls it with the default false. A stream type with no case creates nothing.
        /// </summary>
        public static void CreateOpencvWindow(uint nDeviceID, Cyvelin.SYStreamType streamType, Boolean bDestroyOld = false)
        {
            switch (streamType)
            {
                case Cyvelin.SYStreamType.SYSTREAMTYPE_RAW:
                    {
                        // Only the RGBD pair is closed here; windows from other stream types stay
                        // open.
                        if (bDestroyOld)
                        {
                            Cv2.DestroyWindow(string.Format("RGBD_depth_{0}", nDeviceID));
                            Cv2.DestroyWindow(string.Format("RGBD_RGB_{0}", nDeviceID));
                        }
                        // This name must match the raw_ name used in the raw branch of
                        // ProcessFrameData, or the image goes to a separate window.
                        Cv2.NamedWindow(string.Format("raw_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("raw_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                case Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTH:
                    {
                        if (bDestroyOld)
                        {
                            // Closes only the raw window before opening the depth window.
                            Cv2.DestroyWindow(string.Format("raw_{0}", nDeviceID));
                        }
                        Cv2.NamedWindow(string.Format("depth_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("depth_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                case Cyvelin.SYStreamType.SYSTREAMTYPE_RGB:
                    {
                        if (bDestroyOld)
                        {
                            Cv2.DestroyWindow(string.Format("depth_{0}", nDeviceID));
                        }
                        Cv2.NamedWindow(string.Format("RGB_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("RGB_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                case Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHIR:
                    {
                        if (bDestroyOld)
                        {
                            Cv2.DestroyWindow(string.Format("RGB_{0}", nDeviceID));
                        }
                        // Depth and IR frames arrive in one bundle and are drawn to these two
                        // windows, named like those in ProcessFrameData.
                        Cv2.NamedWindow(string.Format("depth_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("depth_{0}", nDeviceID), g_onMouse);
                        Cv2.NamedWindow(string.Format("ir_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("ir_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                case Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHRGB:
                    {
                        if (bDestroyOld)
                        {
                            Cv2.DestroyWindow(string.Format("ir_{0}", nDeviceID));
                        }
                        // Depth and colour windows for the combined stream; only an IR window is
                        // closed first.
                        Cv2.NamedWindow(string.Format("depth_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("depth_{0}", nDeviceID), g_onMouse);
                        Cv2.NamedWindow(string.Format("RGB_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("RGB_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                case Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHIRRGB:
                    {
                        // No bDestroyOld handling in this case: all three windows are opened and
                        // nothing is closed.
                        Cv2.NamedWindow(string.Format("depth_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("depth_{0}", nDeviceID), g_onMouse);
                        Cv2.NamedWindow(string.Format("ir_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("ir_{0}", nDeviceID), g_onMouse);
                        Cv2.NamedWindow(string.Format("RGB_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("RGB_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                case Cyvelin.SYStreamType.SYSTREAMTYPE_RGBD:
                    {
                        if (bDestroyOld)
                        {
                            // The RGBD path draws only to RGBD_depth_ and RGBD_RGB_, so all three
                            // per-frame windows are closed before those are made.
                            Cv2.DestroyWindow(string.Format("depth_{0}", nDeviceID));
                            Cv2.DestroyWindow(string.Format("ir_{0}", nDeviceID));
                            Cv2.DestroyWindow(string.Format("RGB_{0}", nDeviceID));
                        }
                        // These two names must match the ones ProcessFrameData uses in its RGBD
                        // branch.
                        Cv2.NamedWindow(string.Format("RGBD_depth_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("RGBD_depth_{0}", nDeviceID), g_onMouse);
                        Cv2.NamedWindow(string.Format("RGBD_RGB_{0}", nDeviceID), WindowFlags.Normal);
                        Cv2.SetMouseCallback(string.Format("RGBD_RGB_{0}", nDeviceID), g_onMouse);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Thin wrapper over Cv2.ImShow. The name picks the window made by CreateOpencvWindow;
        /// OpenCV opens a new window for a name it does not know, so a mismatched name shows the
        /// image elsewhere rather than failing.
        /// </summary>
        public static void ShowImgWindow( string windowName, Mat imgData)
        {
            Cv2.ImShow(windowName, imgData);
        }

        /// <summary>
        /// Turns one native frame bundle from GetLastFrameData into on-screen images. The pointer
        /// leads to a SYFrameData whose m_pFrameInfo is an array of m_nFrameCount SYFrameInfo
        /// records and whose m_pData holds the pixels of those frames back to back in the same
        /// order. For a device streaming RGBD it asks the SDK to align depth to colour; for any
        /// other stream it walks the records with a running byte offset and decodes each frame by
        /// type. Mats built from a pointer wrap that memory instead of copying it, so they read the
        /// SDK's or this method's buffers directly.
        /// </summary>
        public unsafe static void ProcessFrameData(uint nDeviceID, IntPtr pFrameData)
        {
            // 首先检查是否能获取 g_mapStreamType
            if (!g_mapStreamType.ContainsKey(nDeviceID))
            {
                return;
            }

            Cyvelin.SYStreamType streamType;
            // The stream type decides the path: RGBD uses GetRGBD, every other type is decoded
            // frame by frame.
            if (g_mapStreamType.TryGetValue(nDeviceID, out streamType))
            {
                // 检查流类型是否为 RGBD
                if (streamType == Cyvelin.SYStreamType.SYSTREAMTYPE_RGBD)
                {
                    //6. 直接获取颜色信息时，如果帧类型要求为【RGB入流，修改OpenCV显示参数为Mat-RGB图像正常显示】

                    // 处理RGBD类型的帧数据

                    Dictionary<Cyvelin.SYFrameType, int> frameInfoIndexMap = new Dictionary<Cyvelin.SYFrameType, int>();
                    // Both maps are keyed by frame type, so Add throws ArgumentException if one
                    // bundle lists the same frame type twice.
                    Dictionary<Cyvelin.SYFrameType, int> startIndexMap = new Dictionary<Cyvelin.SYFrameType, int>();

                    // Running start index: each frame's start is the sum of width*height*2 over
                    // the frames listed before it, so a 640x480 first frame puts the second at
                    // 614400.
                    int currentStartIndex = 0;
                    // Copies the bundle header out of native memory into a managed struct; the
                    // pointers inside it still point into SDK memory.
                    var frameData = Marshal.PtrToStructure<Cyvelin.SYFrameData>(pFrameData);

                    // 1. 解析帧数据，并将对应的数据都转换为对应的FrameType
                    for (int i = 0; i < frameData.m_nFrameCount; i++)
                    {
                        // Record i is read at i times Marshal.SizeOf(SYFrameInfo) bytes past
                        // m_pFrameInfo.
                        var info = Marshal.PtrToStructure<Cyvelin.SYFrameInfo>(IntPtr.Add(frameData.m_pFrameInfo, i * Marshal.SizeOf(typeof(Cyvelin.SYFrameInfo))));
                        frameInfoIndexMap.Add(info.m_frameType, i);
                        startIndexMap.Add(info.m_frameType, currentStartIndex);
                        currentStartIndex += info.m_nFrameHeight * info.m_nFrameWidth * 2;
                    }

                    // The aligned view needs both a depth and a colour frame in the bundle; if
                    // either is missing nothing is drawn for this bundle.
                    if (frameInfoIndexMap.TryGetValue(Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH, out int depthFrameInfoIndex) &&
                        frameInfoIndexMap.TryGetValue(Cyvelin.SYFrameType.SYFRAMETYPE_RGB, out int rgbFrameInfoIndex))
                    {
                        // The colour record is read again by its stored index to get its size.
                        var rgbInfo = Marshal.PtrToStructure<Cyvelin.SYFrameInfo>(IntPtr.Add(frameData.m_pFrameInfo, rgbFrameInfoIndex * Marshal.SizeOf(typeof(Cyvelin.SYFrameInfo))));

                        // The output size follows the colour frame, so the aligned depth comes
                        // back at the colour resolution.
                        int rgbdWidth = rgbInfo.m_nFrameWidth;
                        int rgbdHeight = rgbInfo.m_nFrameHeight;

                        // 2.获取depth深度信息
                        IntPtr pRGBDDepth = Marshal.AllocHGlobal(rgbdWidth * rgbdHeight * Marshal.SizeOf(typeof(ushort))); 
                        // 保存对齐后的颜色数据
                        IntPtr pu8Rgb = Marshal.AllocHGlobal(rgbdWidth * rgbdHeight * 3);
                        // Both unmanaged buffers are allocated before this try and freed in its
                        // finally even if GetRGBD or an OpenCV call throws. Depth takes 2 bytes
                        // per pixel and colour 3, so 1920x1080 needs 4147200 and 6220800 bytes.
                        try
                        {
                            // The depth record supplies the input depth width and height passed to
                            // GetRGBD.
                            var depthInfo = Marshal.PtrToStructure<Cyvelin.SYFrameInfo>(IntPtr.Add(frameData.m_pFrameInfo, depthFrameInfoIndex * Marshal.SizeOf(typeof(Cyvelin.SYFrameInfo))));
                            // Base of the shared data buffer; the depth frame is reached by adding
                            // its recorded start index, a byte count, to this pointer as ushorts.
                            ushort* pDepthData = (ushort*)frameData.m_pData.ToPointer();
                            int depthStartIndex = startIndexMap[Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH];
                            pDepthData += depthStartIndex / sizeof(ushort);

                            // 指针获取图像数据
                            byte* pRGBData = (byte*)frameData.m_pData.ToPointer();
                            // Same shared buffer as the depth pointer, moved by the colour frame's
                            // recorded start index.
                            int rgbStartIndex = startIndexMap[Cyvelin.SYFrameType.SYFRAMETYPE_RGB];
                            pRGBData += rgbStartIndex;

                            // 获取深度数据并获取与深度数据对齐的rgb数据
                            //调用GetRGBD获取同步完成的深度数据及与深度数据对齐的rgb数据。
                            if (Cyvelin.SYSDKInterface.GetRGBD(nDeviceID,
                                    depthInfo.m_nFrameWidth, depthInfo.m_nFrameHeight, pDepthData,
                                    rgbdWidth, rgbdHeight,
                                    pRGBData, rgbdWidth, rgbdHeight,
                                    pRGBDDepth, pu8Rgb,true) == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                            {
                                // 创建图像矩阵
                                Mat depthMat = Mat.FromPixelData(rgbdHeight, rgbdWidth, MatType.CV_16UC1, pRGBDDepth, 0);
                                // Pixel count of the aligned image; the colour buffer below holds
                                // 3 bytes for each.
                                int size = rgbdWidth * rgbdHeight;
                                // depth8U is the destination for both the depth display and,
                                // later, the colour display.
                                Mat depth8U = new Mat(rgbdHeight, rgbdWidth, MatType.CV_8UC3);
                                Mat cut_depth8U = new Mat(rgbdHeight, rgbdWidth, MatType.CV_8UC3);

                                byte[] pu8ColorBuf = new byte[size * 3];
                                // GetDepthColor turns the aligned depth into 3 bytes per pixel in
                                // pu8ColorBuf. On success those bytes are copied into cut_depth8U
                                // and channels one and three are swapped into depth8U; on failure
                                // a grey image is built instead.
                                if (Cyvelin.SYSDKInterface.GetDepthColor(nDeviceID, size, pRGBDDepth, pu8ColorBuf) == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                {
                                    // Marshal.Copy writes size*3 bytes straight into the Mat's
                                    // pixel memory, which fits because a newly created 8UC3 Mat of
                                    // this size is continuous and exactly that long.
                                    Marshal.Copy(
                                        pu8ColorBuf,
                                        0,
                                        cut_depth8U.Data,
                                        size * 3
                                    );
                                    // The channel swap leaves the middle channel in place and
                                    // exchanges the first and third.
                                    Cv2.CvtColor(cut_depth8U, depth8U, ColorConversionCodes.BGR2RGB);
                                }
                                else
                                {
                                    // Grey fallback: depth is stretched so its minimum maps to 0
                                    // and its maximum to 255. With a minimum of 500 and maximum of
                                    // 4500, a value of 2500 becomes 128; ConvertScaleAbs then
                                    // stores it as 8 bit and GRAY2RGB copies it into three
                                    // channels.
                                    Mat norDepth = new Mat();
                                    Mat depthMat8U = new Mat(depthMat.Size(), MatType.CV_8UC1);
                                    Cv2.Normalize(depthMat, norDepth, 0, 255, NormTypes.MinMax, -1);
                                    Cv2.ConvertScaleAbs(norDepth, depthMat8U, 1, 0);
                                    Cv2.CvtColor(depthMat8U, depth8U, ColorConversionCodes.GRAY2RGB);
                                }

                                // Shown first because depth8U is overwritten just below with the
                                // colour image.
                                ShowImgWindow(string.Format("RGBD_depth_{0}", nDeviceID), depth8U);


                                // 非opencv接口调用方法 显示彩色图像的方式
                                Mat rgbImage = Mat.FromPixelData(rgbdHeight, rgbdWidth, MatType.CV_8UC3, pu8Rgb, 0);
                                // 显示彩色图像
                                Cv2.CvtColor(rgbImage, depth8U, ColorConversionCodes.RGB2BGR);
                                // The colour window receives the aligned colour image, converted
                                // into the reused depth8U Mat.
                                ShowImgWindow(string.Format("RGBD_RGB_{0}", nDeviceID),depth8U);
                            }
                        }
                        finally
                        {
                            // Freed after display; depthMat and rgbImage wrap these buffers and
                            // must not be touched after this point.
                            Marshal.FreeHGlobal(pRGBDDepth);
                            Marshal.FreeHGlobal(pu8Rgb);
                        }
                    }
                }

                else
                {
                    //7. 直接获取纯IR、深度信息、彩色信息时，如进行获取纯IR、深度信息、彩色信息转Mat。

                    int totalBytes = 0;
                    // Per-frame path: frames are decoded in the order of their info records, with
                    // totalBytes holding the byte offset in m_pData where the current frame
                    // starts.
                    var frameData = Marshal.PtrToStructure<Cyvelin.SYFrameData>(pFrameData);

                    // A null info array leaves the whole bundle undrawn.
                    if (frameData.m_pFrameInfo != IntPtr.Zero)
                    {
                        for (int i = 0; i < frameData.m_nFrameCount; i++)
                        {
                            // Record i is read at i times the record size past m_pFrameInfo, as in
                            // the RGBD path.
                            var frameDataInfo = Marshal.PtrToStructure<Cyvelin.SYFrameInfo>(IntPtr.Add(
                                frameData.m_pFrameInfo,
                                i * Marshal.SizeOf(typeof(Cyvelin.SYFrameInfo))));

                            Cyvelin.SYFrameType infoFrameType = frameDataInfo.m_frameType;
                            // Each case shows its frame and then adds that frame's byte size to
                            // totalBytes so the next record finds its pixels.
                            switch (infoFrameType)
                            {
                                case Cyvelin.SYFrameType.SYFRAMETYPE_RAW:
                                    {
                                        unsafe
                                        {
                                            // Raw frames hold 16 bits per pixel starting at the
                                            // current offset.
                                            byte* pRawData = (byte*)frameData.m_pData.ToPointer();
                                            pRawData += totalBytes;
                                            IntPtr pImg = (IntPtr)pRawData;

                                            // The Mat wraps the raw pixels in place; no copy is
                                            // made.
                                            Mat image = Mat.FromPixelData(
                                                frameDataInfo.m_nFrameHeight,
                                                frameDataInfo.m_nFrameWidth,
                                                MatType.CV_16UC1,
                                                pImg
                                            );

                                            Mat tmpImage = new Mat();
                                            Mat dImage = new Mat(image.Size(), MatType.CV_8UC1);
                                            // Min-max stretch to 0..255, then conversion to 8 bit,
                                            // then grey copied into three channels for display,
                                            // the same steps as the depth fallback.
                                            Cv2.Normalize(image, tmpImage, 0, 255, NormTypes.MinMax, -1);
                                            Cv2.ConvertScaleAbs(tmpImage, dImage, 1, 0);
                                            Mat dColorImage = new Mat(
                                                frameDataInfo.m_nFrameHeight,
                                                frameDataInfo.m_nFrameWidth,
                                                MatType.CV_8UC3
                                          );
                                            Cv2.CvtColor(dImage, dColorImage, ColorConversionCodes.GRAY2RGB);

                                            ShowImgWindow(string.Format("raw_{0}", nDeviceID), dColorImage);
                                            // Advances 2 bytes per pixel, for example 153600 for a
                                            // 320x240 raw frame.
                                            totalBytes += frameDataInfo.m_nFrameWidth * frameDataInfo.m_nFrameHeight * 2;
                                        }
                                    }
                                    break;
                                case Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH:
                                    {
                                        // Pixel count; GetDepthColor writes 3 bytes for each into
                                        // pu8ColorBuf, so 320x240 needs 230400 bytes.
                                        int size = frameDataInfo.m_nFrameHeight * frameDataInfo.m_nFrameWidth;
                                        byte[] pu8ColorBuf = new byte[size * 3];
                                        Mat dColorImage = new Mat(
                                                frameDataInfo.m_nFrameHeight,
                                                frameDataInfo.m_nFrameWidth,
                                                MatType.CV_8UC3
                                          );
                                        // cut_depth8U receives the channel-swapped colour image,
                                        // or the grey fallback, and is the Mat handed to the
                                        // depth window.
                                        Mat cut_depth8U = new Mat(
                                                frameDataInfo.m_nFrameHeight,
                                                frameDataInfo.m_nFrameWidth,
                                                MatType.CV_8UC3
                                          );
                                        unsafe
                                        {
                                            // The depth frame starts at the running offset and is
                                            // passed on as a raw pointer to both GetDepthColor and
                                            // GetDepthPointCloud.
                                            byte* pDepthData = (byte*)frameData.m_pData.ToPointer();
                                            pDepthData += totalBytes;

                                           
                                            // On success the colour bytes go into dColorImage,
                                            // channels one and three are swapped into cut_depth8U,
                                            // and the same bytes are reused as the point colours
                                            // if a cloud is saved.
                                            if (Cyvelin.SYSDKInterface.GetDepthColor(nDeviceID, size, (IntPtr)pDepthData, pu8ColorBuf) == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {                                         
                                                // Copies size*3 bytes into the continuous pixel
                                                // memory of dColorImage.
                                                Marshal.Copy(
                                                pu8ColorBuf,
                                                0,
                                                dColorImage.Data,
                                                size * 3
                                            );

                                                Cv2.CvtColor(dColorImage, cut_depth8U, ColorConversionCodes.BGR2RGB);

        

                                                //获取深度点云数据
                                                Boolean bSavePCL;
                                                // A save runs only when the P key has set this
                                                // device's flag; a device with no entry in the map
                                                // never saves.
                                                if (g_mapSavePCL.TryGetValue(nDeviceID, out bSavePCL))
                                                {
                                                    if (bSavePCL)
                                                    {
                                                        // One SYPointCloudData per depth pixel, allocated
                                                        // only for a requested save and freed in the finally
                                                        // below.
                                                        IntPtr pPointCloudData = Marshal.AllocHGlobal(size *
                                                        Marshal.SizeOf(typeof(Cyvelin.SYPointCloudData)));
                                                        try
                                                        {
                                                            // Converts the depth frame at its own width and
                                                            // height into one point per pixel in
                                                            // pPointCloudData; only a success code leads to a
                                                            // file.
                                                            if (Cyvelin.SYSDKInterface.GetDepthPointCloud(nDeviceID, frameDataInfo.m_nFrameWidth, frameDataInfo.m_nFrameHeight,
                                                                (IntPtr)pDepthData, pPointCloudData, false) == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                            {
                                                                // Assuming the folder 'pcldata' is in the root folder of the build directory of the application.
                                                                var folderPath = Path.Combine(Directory.GetCurrentDirectory(), "pcldata");
                                                                // CreateDirectory does nothing when pcldata already
                                                                // exists, so calling it on every save is harmless.
                                                                Directory.CreateDirectory(folderPath);

                                                                // Construct the file path
                                                                string fileName = $"{nDeviceID}_PointCloudData_{DateTime.Now.Ticks}.pcd";

                                                                // The name combines the device ID with the current
                                                                // tick count, so two saves from one device get
                                                                // distinct names unless they fall in the same tick.
                                                                string filePath = Path.Combine(folderPath, fileName);

                                                                // The using block closes the file even if writing a
                                                                // point throws.
                                                                using (var writer = new StreamWriter(filePath))
                                                                {
                                                                    // Header of an ASCII PCD file: four 4-byte fields,
                                                                    // x, y and z as floats and rgb as unsigned, stored
                                                                    // as one row of size points.
                                                                    writer.WriteLine("# .PCD v0.7 - Point Cloud Data file format");
                                                                    writer.WriteLine("VERSION 0.7");
                                                                    writer.WriteLine("FIELDS x y z rgb");
                                                                    writer.WriteLine("SIZE 4 4 4 4");
                                                                    writer.WriteLine("TYPE F F F U");
                                                                    writer.WriteLine("COUNT 1 1 1 1");
                                                                    // WIDTH and POINTS both equal the pixel count and
                                                                    // HEIGHT is 1, so a 320x240 frame gives WIDTH 76800
                                                                    // and POINTS 76800.
                                                                    writer.WriteLine($"WIDTH {size}");
                                                                    writer.WriteLine("HEIGHT 1");
                                                                    writer.WriteLine("VIEWPOINT 0 0 0 1 0 0 0");
                                                                    writer.WriteLine($"POINTS {size}");
                                                                    writer.WriteLine("DATA ascii");

                                                                    // Points are read in pixel order, so data line j
                                                                    // matches depth pixel j and colour bytes 3j to 3j+2.
                                                                    Cyvelin.SYPointCloudData* p3DPoints = (Cyvelin.SYPointCloudData*)pPointCloudData.ToPointer();
                                                                    for (int j = 0; j < size; j++)
                                                                    {
                                                                        // Packs the pixel's three colour bytes as 0x00RRGGBB,
                                                                        // the layout of the PCD rgb field, so bytes 10, 20
                                                                        // and 30 give 10*65536 + 20*256 + 30 = 660510.
                                                                        uint rgbValue = (uint)(
                                                                        pu8ColorBuf[j * 3] << 16 |  // Red
                                                                        pu8ColorBuf[j * 3 + 1] << 8 |  // Green
                                                                        pu8ColorBuf[j * 3 + 2]   // Blue
                                                                    );

                                                                        // Write the point cloud data along with the RGB color
                                                                        // value; invariant, since PCD needs a decimal point
                                                                        // whatever the machine's culture.
                                                                        writer.WriteLine(FormattableString.Invariant(
                                                                            $"{p3DPoints[j].m_fltX} {p3DPoints[j].m_fltY} {p3DPoints[j].m_fltZ} {rgbValue}"
                                                                        ));
                                                                    }
                                                                }
                                                                Console.WriteLine("File saved to: " + filePath);
                                                                // The request is cleared only here, after the file
                                                                // is written, so one P press gives one file per
                                                                // device.
                                                                g_mapSavePCL[nDeviceID] = false;
                                                            }
                                                        }
                                                        finally
                                                        {
                                                            // Runs whether the conversion or the file writing
                                                            // succeeded or not.
                                                            Marshal.FreeHGlobal(pPointCloudData);
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Grey fallback when GetDepthColor fails: the 16-bit
                                                // depth at the current offset is wrapped, stretched
                                                // to 0..255 and copied into the three channels of
                                                // the shown cut_depth8U.
                                                byte* pRawData = (byte*)frameData.m_pData.ToPointer();
                                                pRawData += totalBytes;
                                                IntPtr pImg = (IntPtr)pRawData;
                                                Mat image = Mat.FromPixelData(
                                                    frameDataInfo.m_nFrameHeight,
                                                    frameDataInfo.m_nFrameWidth,
                                                    MatType.CV_16UC1,
                                                    pImg
                                                );

                                                Mat norImage = new Mat();
                                                Mat dImage = new Mat(image.Size(), MatType.CV_8UC1);
                                                Cv2.Normalize(image, norImage, 0, 255, NormTypes.MinMax, -1);
                                                Cv2.ConvertScaleAbs(norImage, dImage, 1, 0);
                                                //保留灰度
                                                Cv2.CvtColor(dImage, cut_depth8U, ColorConversionCodes.GRAY2RGB);
                                            }
                                        }
                                        // Uses the depth_ window name that CreateOpencvWindow
                                        // makes for every stream type containing depth.
                                        ShowImgWindow(string.Format("depth_{0}", nDeviceID), cut_depth8U);
                                        // Depth is 2 bytes per pixel, so a 320x240 depth frame
                                        // moves the next frame, such as IR in a depth-and-IR
                                        // stream, to byte 153600.
                                        totalBytes += (frameDataInfo.m_nFrameHeight * frameDataInfo.m_nFrameWidth * 2);
                                    }
                                    break;
                                case Cyvelin.SYFrameType.SYFRAMETYPE_IR:
                                    {
                                        unsafe
                                        {
                                            byte* pIRData = (byte*)frameData.m_pData.ToPointer();
                                            pIRData += totalBytes;
                                            IntPtr pImg = (IntPtr)pIRData;

                                            // IR is read as 16 bits per pixel at the current
                                            // offset.
                                            Mat image = Mat.FromPixelData(frameDataInfo.m_nFrameHeight, frameDataInfo.m_nFrameWidth, MatType.CV_16UC1, pImg);

                                            Mat dest8UImage = new Mat();
                                            // Fixed scaling to 8 bit instead of a min-max stretch:
                                            // each value v becomes 0.9*v + 100, rounded and
                                            // saturated to 0..255, so 0 gives 100, 100 gives 190,
                                            // and 172 or more shows as 255.
                                            Cv2.ConvertScaleAbs(image, dest8UImage, 0.9, 100);

                                            ShowImgWindow(string.Format("ir_{0}", nDeviceID), dest8UImage);
                                            // Advances 2 bytes per pixel, the same as depth.
                                            totalBytes += (frameDataInfo.m_nFrameHeight * frameDataInfo.m_nFrameWidth * 2);
                                           
                                        }
                                    }
                                    break;
                                case Cyvelin.SYFrameType.SYFRAMETYPE_RGB:
                                    {
                                        {
                                            unsafe
                                            {
                                                byte* pColor = (byte*)frameData.m_pData.ToPointer();
                                                pColor += totalBytes;
                                                IntPtr pImg = (IntPtr)pColor;
                                                // Colour is read as two 8-bit channels per pixel,
                                                // the packed YUY2 layout the conversion below
                                                // expects.
                                                Mat image = Mat.FromPixelData(
                                                    frameDataInfo.m_nFrameHeight,
                                                    frameDataInfo.m_nFrameWidth,
                                                    MatType.CV_8UC2,
                                                    pImg
                                                );

                                                Mat rgbImage = new Mat(
                                                    frameDataInfo.m_nFrameHeight,
                                                    frameDataInfo.m_nFrameWidth,
                                                    MatType.CV_8UC3
                                                   );

                                                Mat bgrImage = new Mat(
                                                       frameDataInfo.m_nFrameHeight,
                                                        frameDataInfo.m_nFrameWidth,
                                                        MatType.CV_8UC3
                                                       );
                                                // YUY2 is decoded to three channels, then the first
                                                // and third channels are swapped before display.
                                                Cv2.CvtColor(image, rgbImage, ColorConversionCodes.YUV2RGB_YUY2);
                                                Cv2.CvtColor(rgbImage, bgrImage, ColorConversionCodes.BGR2RGB);
                                                ShowImgWindow(string.Format("RGB_{0}", nDeviceID), bgrImage);
                                                // Advances 2 bytes per pixel, the YUY2 size read
                                                // above, for example 4147200 for 1920x1080.
                                                totalBytes += frameDataInfo.m_nFrameHeight * frameDataInfo.m_nFrameWidth * 2;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }


                    
                }
            }
        }

        /// <summary>
        /// Prints the label of the failing call with the error code; the enum formats as its member
        /// name, or as its number when the value has no name.
        /// </summary>
        public static void PrintErrorCode(string strFunc, Cyvelin.SYErrorCode errorCode)
        {
            Console.WriteLine(string.Format("{0} errorcode: {1}", strFunc, errorCode));
        }

        /// <summary>
        /// Runs the whole demo in order: SDK version, init, device discovery and setup, the polling
        /// and key loop, stopping the streams, and uninit. Failures are printed and the next step
        /// still runs, except that a failed or empty device search skips everything up to
        /// UnInitSDK.
        /// </summary>
        public static void Main(string[] args)
        {
            Console.WriteLine("CyvelinCSharpSDK Test Demo");

            Int32 sdkVersionLength = 0;
            // Two-call pattern used throughout Main: the first call with a null buffer only
            // reports the needed length, and the second fills a buffer of that length.
            Cyvelin.SYErrorCode errorCode = Cyvelin.SYSDKInterface.GetSDKVersion(ref sdkVersionLength, null);
            // A length of 0 after a successful first call prints nothing at all.
            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
            {
                //1. 获取SDK版本信息
                if (sdkVersionLength > 0)
                {
                    // The StringBuilder capacity is the length reported by the first call.
                    StringBuilder version = new StringBuilder(sdkVersionLength);
                    errorCode = Cyvelin.SYSDKInterface.GetSDKVersion(ref sdkVersionLength, version);
                    if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                    {
                        Console.WriteLine("SDKVersion:" + version);
                    }
                    else
                    {
                        PrintErrorCode("GetSDKVersion2", errorCode);
                    }
                }
            }
            else
            {
                PrintErrorCode("GetSDKVersion2", errorCode);
            }

            //2. 初始化SDK
            errorCode = Cyvelin.SYSDKInterface.InitSDK();
            // A failed init is only printed; device discovery still runs afterwards.
            if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
            {
                PrintErrorCode("InitSDK", errorCode);
            }

            //1. 获取设备信息

            int nNum = 0;
            // The first call with a null array only reports the device count in nNum.
            errorCode = Cyvelin.SYSDKInterface.FindDevice(out nNum, null);
           
            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
            {
                if (nNum > 0)
                {
                    // The array is sized from the first call; the second call fills it and may
                    // update nNum through its out parameter.
                    Cyvelin.SYDeviceInfo[] devices = new Cyvelin.SYDeviceInfo[nNum];
                    errorCode = Cyvelin.SYSDKInterface.FindDevice(out nNum, devices);
                    if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                    {
                        // The per-device arrays are indexed by position in devices, not by device
                        // ID.
                        bool[] bOpenStreaming = new bool[nNum];
                        Array.Clear(bOpenStreaming, 0, bOpenStreaming.Length);

                        // Integration-time state for the U and D keys, one slot per device
                        // position, all starting at 0.
                        int[] nIntegralTimeMin = new int[nNum];
                        int[] nIntegralTimeMax = new int[nNum];
                        int[] nIntegralTime = new int[nNum];

                        // Setup for each device runs in this order: register its save flags, print
                        // it, wait, open it, query identity and capabilities, then set resolutions
                        // and start the stream chosen for its type.
                        for (UInt32 i = 0; i < nNum; i++)
                        {
                            // Dictionary.Add throws if two devices report the same ID, which ends
                            // Main with an exception before any stream starts.
                            g_mapSavePCL.Add(devices[i].m_nDeviceID, false);
                            g_mapSaveDepthOrRAW.Add(devices[i].m_nDeviceID, false);
                            Console.WriteLine(string.Format("Device1 {0}: ID = {1}, Type = {2}",
                                i + 1, devices[i].m_nDeviceID, devices[i].m_deviceType));
                            // Waits one second before opening each device.
                            Thread.Sleep(1000);

                            //2. 打开设备
                            errorCode = Cyvelin.SYSDKInterface.OpenDevice(ref devices[i]);
                            // devices[i] is passed by ref so the SDK may write back into the
                            // entry; every later call names the device only by m_nDeviceID.
                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                            {
                                //3. 查询设备信息

                                //3.1 查询SN信息
                                Int32 nSnLength = 0;
                                // Serial number query with the same length-then-fill pattern; a
                                // reported length of 0 prints nothing.
                                errorCode = Cyvelin.SYSDKInterface.GetDeviceSN(devices[i].m_nDeviceID, ref nSnLength, null);
                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                {
                                    if (nSnLength > 0)
                                    {
                                        // Capacity comes from the reported length, as for the SDK
                                        // version.
                                        StringBuilder sn = new StringBuilder(nSnLength);
                                        errorCode = Cyvelin.SYSDKInterface.GetDeviceSN(devices[i].m_nDeviceID, ref nSnLength, sn);
                                        if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                        {
                                            Console.WriteLine("SN{0}:{1}", i, sn);
                                        }
                                        else
                                        {                                            
                                            PrintErrorCode("GetDeviceSN", errorCode);
                                        }
                                    }
                                }

                                //3.2 查询HW版本信息
                                nSnLength = 0;
                                // nSnLength is reset to 0 and reused for the hardware version
                                // length.
                                errorCode = Cyvelin.SYSDKInterface.GetDeviceHWVersion(devices[i].m_nDeviceID, ref nSnLength, null);
                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                {
                                    if (nSnLength > 0)
                                    {
                                        StringBuilder sn = new StringBuilder(nSnLength);
                                        errorCode = Cyvelin.SYSDKInterface.GetDeviceHWVersion(devices[i].m_nDeviceID, ref nSnLength, sn);
                                        if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                        {
                                            Console.WriteLine("HWVersion{0}:{1}", i, sn);
                                        }
                                        else
                                        {                                           
                                            PrintErrorCode("GetDeviceHWVersion2", errorCode);
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the reported length is 0; errorCode still
                                        // holds the success value at this point.
                                        PrintErrorCode("GetDeviceHWVersion", errorCode);
                                    }
                                }

                                //3.3 查询FrameType【数据类型】
                                Int32 nFrameTypeLength = 0;
                                Cyvelin.SYSupportType[] supportTypes = null;
                                // Frame types are listed first and, for each one, its supported
                                // resolutions; this only prints and does not affect the setup
                                // below.
                                errorCode = Cyvelin.SYSDKInterface.QueryDeviceSupportFrameType(devices[i].m_nDeviceID, ref nFrameTypeLength, null);
                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                {
                                    if (nFrameTypeLength > 0)
                                    {
                                        // Array sized from the first call and filled by the
                                        // second.
                                        supportTypes = new Cyvelin.SYSupportType[nFrameTypeLength];

                                        errorCode = Cyvelin.SYSDKInterface.QueryDeviceSupportFrameType(devices[i].m_nDeviceID, ref nFrameTypeLength, supportTypes);                                       
                                        if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                        {
                                            if (nFrameTypeLength > 0)
                                            {
                                                for (Int32 k = 0; k < nFrameTypeLength; k++)
                                                {                                                    
                                                    // Each frame type is printed before its own
                                                    // resolution query.
                                                    Console.WriteLine("FrameType{0}:{1}", k, supportTypes[k]);

                                                    Int32 nFrameResLength = 0;
                                                    Cyvelin.SYResolution[] resolutions = null;

                                                    // Resolution list for supportTypes[k], fetched with the
                                                    // same two-call pattern.
                                                    errorCode = Cyvelin.SYSDKInterface.QueryDeviceSupportResolution(devices[i].m_nDeviceID, supportTypes[k], ref nFrameResLength, null);
                                                    if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                    {
                                                        if (nFrameResLength > 0)
                                                        {
                                                            // Array sized from the first call; the second call
                                                            // fills it.
                                                            resolutions = new Cyvelin.SYResolution[nFrameResLength];

                                                            errorCode = Cyvelin.SYSDKInterface.QueryDeviceSupportResolution(devices[i].m_nDeviceID, supportTypes[k], ref nFrameResLength, resolutions);
                                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                            {
                                                                if (nFrameResLength > 0)
                                                                {
                                                                    for (Int32 j = 0; j < nFrameResLength; j++)
                                                                    {
                                                                        // Prints each resolution with the index of its frame
                                                                        // type.
                                                                        Console.WriteLine("FrameType{0}:{1},Resolution{2}:{3}", k, supportTypes[k], j, resolutions[j]);

                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    PrintErrorCode("QueryDeviceSupportResolution2", errorCode);
                                                                }
                                                            }
                                                            else
                                                            {                                                                
                                                                PrintErrorCode("QueryDeviceSupportResolution2", errorCode);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            PrintErrorCode("QueryDeviceSupportResolution", errorCode);
                                                        }
                                                    }
                                                    else
                                                    {                                                        
                                                        PrintErrorCode("QueryDeviceSupportResolution", errorCode);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                PrintErrorCode("QueryDeviceSupportFrameType2", errorCode);
                                            }
                                        }
                                        else
                                        {                                            
                                            PrintErrorCode("QueryDeviceSupportFrameType2", errorCode);
                                        }
                                    }
                                    else
                                    {
                                        PrintErrorCode("QueryDeviceSupportFrameType", errorCode);
                                    }
                                }
                                else
                                {                                    
                                    PrintErrorCode("QueryDeviceSupportFrameType", errorCode);
                                }

                                
                                //4. 不同设备不同操作
                                //4.1 修改显示数据参数信息 官方配置
                                switch (devices[i].m_deviceType)
                                {
                                    // Per-type setup: each case sets the depth resolution, for
                                    // some types the colour resolution too, and starts one stream
                                    // type. Only after StartStreaming succeeds does it record the
                                    // type, mark the device as streaming and open its windows.
                                    // Device types with no case fall to default and never stream.
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS20_SINGLE:
                                        {
                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                        Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                        Cyvelin.SYResolution.SYRESOLUTION_320_240);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                // Depth and IR together at 320x240.
                                                Cyvelin.SYStreamType streamType = Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHIR;
                                                errorCode = Cyvelin.SYSDKInterface.StartStreaming(devices[i].m_nDeviceID, streamType);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    // Overwrites an existing entry or adds a new one for
                                                    // this device ID.
                                                    if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[devices[i].m_nDeviceID] = streamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(devices[i].m_nDeviceID, streamType);
                                                    }
                                                    // Marks this position for frame polling in the loop
                                                    // and for StopStreaming at exit.
                                                    bOpenStreaming[i] = true;
                                                    // Windows are created without closing anything,
                                                    // since none are open yet for this device.
                                                    CreateOpencvWindow(devices[i].m_nDeviceID, streamType);
                                                }

                                                else
                                                {                                                    
                                                    PrintErrorCode("StartStreaming", errorCode);
                                                }
                                            }
                                            else
                                            {                                           
                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                            }
                                        }
                                        break;
                                    // Same setup as the single variant above: depth at 320x240
                                    // with the depth-and-IR stream.
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS20_DUAL:
                                        {
                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                        Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                        Cyvelin.SYResolution.SYRESOLUTION_320_240);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Cyvelin.SYStreamType streamType = Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHIR;
                                                errorCode = Cyvelin.SYSDKInterface.StartStreaming(devices[i].m_nDeviceID, streamType);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[devices[i].m_nDeviceID] = streamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(devices[i].m_nDeviceID, streamType);
                                                    }
                                                    bOpenStreaming[i] = true;
                                                    CreateOpencvWindow(devices[i].m_nDeviceID, streamType);
                                                }
                                                else
                                                {                                                    
                                                    PrintErrorCode("StartStreaming", errorCode);
                                                }
                                            }
                                            else
                                            {                                                
                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                            }
                                        }
                                        break;
                                    // Depth at 320x240 with a depth-only stream, so only a depth
                                    // window is made.
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS20_P:
                                        {
                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                        Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                        Cyvelin.SYResolution.SYRESOLUTION_320_240);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Cyvelin.SYStreamType streamType = Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTH;
                                                errorCode = Cyvelin.SYSDKInterface.StartStreaming(devices[i].m_nDeviceID, streamType);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[devices[i].m_nDeviceID] = streamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(devices[i].m_nDeviceID, streamType);
                                                    }
                                                    bOpenStreaming[i] = true;
                                                    CreateOpencvWindow(devices[i].m_nDeviceID, streamType);
                                                }
                                            }
                                            else
                                            {                                                
                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                            }
                                        }
                                        break;
                                    // Both listed types share one setup: depth at 640x480, colour
                                    // at 1920x1080, then the depth, IR and colour stream.
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS30_DUAL:
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS30_SINGLE:
                                        {
                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                        Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                        Cyvelin.SYResolution.SYRESOLUTION_640_480);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                // The colour resolution is set only after the depth
                                                // resolution succeeded, and streaming starts only
                                                // after both did.
                                                errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                            Cyvelin.SYFrameType.SYFRAMETYPE_RGB,
                                                            Cyvelin.SYResolution.SYRESOLUTION_1920_1080);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    Cyvelin.SYStreamType streamType = Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHIRRGB;
                                                    errorCode = Cyvelin.SYSDKInterface.StartStreaming(devices[i].m_nDeviceID, streamType);
                                                    if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                    {
                                                        if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out _))
                                                        {
                                                            g_mapStreamType[devices[i].m_nDeviceID] = streamType;
                                                        }
                                                        else
                                                        {
                                                            g_mapStreamType.Add(devices[i].m_nDeviceID, streamType);
                                                        }
                                                        bOpenStreaming[i] = true;
                                                        // Opens the depth, IR and colour windows for this
                                                        // device.
                                                        CreateOpencvWindow(devices[i].m_nDeviceID, streamType);
                                                    }
                                                }
                                                else
                                                {                                                    
                                                    PrintErrorCode("SetFrameResolution RGB", errorCode);
                                                }
                                            }
                                            else
                                            {                                                
                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                            }
                                        }
                                        break;
                                    // Depth at 640x480 with a depth-only stream.
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS40:
                                        {
                                                errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                        Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                        Cyvelin.SYResolution.SYRESOLUTION_640_480);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Cyvelin.SYStreamType streamType = Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTH;
                                                errorCode = Cyvelin.SYSDKInterface.StartStreaming(devices[i].m_nDeviceID, streamType);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[devices[i].m_nDeviceID] = streamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(devices[i].m_nDeviceID, streamType);
                                                    }
                                                    bOpenStreaming[i] = true;
                                                    CreateOpencvWindow(devices[i].m_nDeviceID, streamType);
                                                }
                                                else
                                                {                                                    
                                                    PrintErrorCode("StartStreaming", errorCode);
                                                }
                                            }
                                            else
                                            {                                                
                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                            }
                                        }
                                        break;
                                    // Sets depth to 640x480 and colour to 1600x1200, then starts
                                    // the depth-and-IR stream.
                                    case Cyvelin.SYDeviceType.SYDEVICETYPE_CS40PRO:
                                        {
                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                        Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                        Cyvelin.SYResolution.SYRESOLUTION_640_480);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                            Cyvelin.SYFrameType.SYFRAMETYPE_RGB,
                                                            Cyvelin.SYResolution.SYRESOLUTION_1600_1200);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    Cyvelin.SYStreamType streamType = Cyvelin.SYStreamType.SYSTREAMTYPE_DEPTHIR;
                                                    errorCode = Cyvelin.SYSDKInterface.StartStreaming(devices[i].m_nDeviceID, streamType);
                                                    if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                    {
                                                        if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out _))
                                                        {
                                                            g_mapStreamType[devices[i].m_nDeviceID] = streamType;
                                                        }
                                                        else
                                                        {
                                                            g_mapStreamType.Add(devices[i].m_nDeviceID, streamType);
                                                        }
                                                        bOpenStreaming[i] = true;
                                                        CreateOpencvWindow(devices[i].m_nDeviceID, streamType);
                                                    }
                                                    else
                                                    {                                                        
                                                        PrintErrorCode("StartStreaming", errorCode);
                                                    }
                                                }
                                                else
                                                {                                                    
                                                    PrintErrorCode("SetFrameResolution Rgb", errorCode);
                                                }
                                            }
                                            else
                                            {                                                
                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {                                
                                PrintErrorCode("OpenDevice", errorCode);
                            }
                        }

                        // Reset to false after every polling pass; only the Esc key sets it to
                        // true.
                        bool bExitLoop;

                        // Main loop: poll every streaming device once, then wait up to 30 ms for a
                        // key and act on it. The loop ends through the Esc key, or at once when
                        // no device is streaming, since then no window can take a key.
                        do
                        {
                            

                            for (uint i = 0; i < (uint)nNum; i++)
                            {
                                // Devices whose stream never started are skipped every pass.
                                if (bOpenStreaming[i])
                                {
                                    // GetLastFrameData fills pFrameData with a pointer to the
                                    // latest bundle; on any error code the device is skipped for
                                    // this pass.
                                    IntPtr pFrameData = IntPtr.Zero;
                                    // 5. 取帧数据 
                                    if (Cyvelin.SYSDKInterface.GetLastFrameData(devices[i].m_nDeviceID, ref pFrameData) == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                    {
                                        // The bundle is decoded and drawn before the next device
                                        // is polled.
                                        ProcessFrameData(devices[i].m_nDeviceID, pFrameData);
                                    }
                                }
                            }
                            bExitLoop = false;

                            // WaitKey also processes the OpenCV window events so the images
                            // redraw; it returns -1 when no key arrives within 30 ms, which
                            // matches no case. A lower-case letter is matched as its upper-case
                            // ConsoleKey value, so l and L do the same.
                            int key = Cv2.WaitKey(30);
                            if (key >= 'a' && key <= 'z') key -= 'a' - 'A';
                            switch (key)
                            {
                                // Closes every window before leaving; the streams are stopped
                                // after the loop.
                                case (int)ConsoleKey.Escape:
                                    bExitLoop = true;
                                    Cv2.DestroyAllWindows();
                                    break;
                                // Matched against the integer value of ConsoleKey.L. Lowers
                                // resolution on the supported types only; other device types are
                                // left as they are.
                                case (int)ConsoleKey.L:    //L键，设置低分辨率
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            switch (devices[i].m_deviceType)
                                            {
                                                case Cyvelin.SYDeviceType.SYDEVICETYPE_CS30_SINGLE:
                                                case Cyvelin.SYDeviceType.SYDEVICETYPE_CS30_DUAL:
                                                    {
                                                        // A device with no recorded stream, or one streaming
                                                        // RGBD, is skipped; continue moves the for loop on
                                                        // to the next device.
                                                        if (!g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out Cyvelin.SYStreamType streamType) || 
                                                            streamType == Cyvelin.SYStreamType.SYSTREAMTYPE_RGBD)
                                                        {
                                                            continue;
                                                        }
                                                        // Each SetFrameResolution failure is printed but the
                                                        // next step still runs, so ChangeStreaming is called
                                                        // even when a resolution change failed.
                                                        errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                            Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                            Cyvelin.SYResolution.SYRESOLUTION_320_240);
                                                        if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                        {
                                                            PrintErrorCode("SetFrameResolution Depth", errorCode);
                                                        }

                                                        // Colour drops to 640x480 alongside depth at
                                                        // 320x240.
                                                        errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                          Cyvelin.SYFrameType.SYFRAMETYPE_RGB,
                                                                      Cyvelin.SYResolution.SYRESOLUTION_640_480);
                                                        if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                        {
                                                            PrintErrorCode("SetFrameResolution RGB", errorCode);
                                                        }
                                                            
                                                        // Re-applies the recorded stream type after the
                                                        // resolutions have been set.
                                                        errorCode = Cyvelin.SYSDKInterface.ChangeStreaming(devices[i].m_nDeviceID, 
                                                            streamType);

                                                        if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                        {
                                                            PrintErrorCode("ChangeFrameResolution ChangeStreaming", errorCode);
                                                        }
                                                        
                                                    }
                                                    break;
                                                case Cyvelin.SYDeviceType.SYDEVICETYPE_CS20_DUAL:
                                                    {
                                                        // This type only needs a recorded stream type; it is
                                                        // not skipped for RGBD and only its depth resolution
                                                        // changes.
                                                        if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out Cyvelin.SYStreamType streamType))
                                                        {
                                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                            Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                            Cyvelin.SYResolution.SYRESOLUTION_320_240);
                                                            if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                            {
                                                                PrintErrorCode("SetFrameResolution Depth", errorCode);
                                                            }

                                                            errorCode = Cyvelin.SYSDKInterface.ChangeStreaming(devices[i].m_nDeviceID, 
                                                                streamType);
                                                            if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                            {
                                                                PrintErrorCode("ChangeFrameResolution ChangeStreaming", errorCode);
                                                            }
                                                        }
                                                    }
                                                    break;
                                            }                                           
                                        }                                      
                                    }
                                    break;
                                // Matched against the integer value of ConsoleKey.H. Raises
                                // resolution on the supported types to the values used at setup
                                // for them.
                                case (int)ConsoleKey.H:  //H键，设置高分辨率
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            switch (devices[i].m_deviceType)
                                            {
                                                case Cyvelin.SYDeviceType.SYDEVICETYPE_CS30_SINGLE:
                                                case Cyvelin.SYDeviceType.SYDEVICETYPE_CS30_DUAL:
                                                    {
                                                        // Same skip rule as the L key: no recorded stream or
                                                        // an RGBD stream leaves the device alone.
                                                        if (!g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out Cyvelin.SYStreamType streamType) || 
                                                            streamType == Cyvelin.SYStreamType.SYSTREAMTYPE_RGBD)
                                                        {
                                                            continue;
                                                        }
                                                        // Depth goes to 640x480 and colour to 1920x1080;
                                                        // each failure is printed and the next call still
                                                        // runs.
                                                        errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                            Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                            Cyvelin.SYResolution.SYRESOLUTION_640_480);
                                                        if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                        {
                                                            PrintErrorCode("SetFrameResolution Depth High", errorCode);
                                                        }

                                                        errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                                Cyvelin.SYFrameType.SYFRAMETYPE_RGB,
                                                                Cyvelin.SYResolution.SYRESOLUTION_1920_1080);
                                                        if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                        {
                                                            PrintErrorCode("SetFrameResolution RGB High", errorCode);
                                                        }

                                                        

                                                        // Re-applies the recorded stream type so the new
                                                        // resolutions are used.
                                                        errorCode = Cyvelin.SYSDKInterface.ChangeStreaming(devices[i].m_nDeviceID, streamType);
                                                        
                                                        if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                        {
                                                            PrintErrorCode("ChangeFrameResolution ChangeStreaming", errorCode);
                                                        }
                                                        
                                                    }
                                                    break;
                                                case Cyvelin.SYDeviceType.SYDEVICETYPE_CS20_DUAL:
                                                    {
                                                        // Depth only, raised to 640x480, then the recorded
                                                        // stream type is re-applied.
                                                        if (g_mapStreamType.TryGetValue(devices[i].m_nDeviceID, out Cyvelin.SYStreamType streamType))
                                                        {
                                                            errorCode = Cyvelin.SYSDKInterface.SetFrameResolution(devices[i].m_nDeviceID,
                                                            Cyvelin.SYFrameType.SYFRAMETYPE_DEPTH,
                                                            Cyvelin.SYResolution.SYRESOLUTION_640_480);
                                                            if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                            {
                                                                PrintErrorCode("SetFrameResolution Depth High", errorCode);
                                                            }                                                           

                                                            errorCode = Cyvelin.SYSDKInterface.ChangeStreaming(devices[i].m_nDeviceID, streamType);
                                                            
                                                            if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                            {
                                                                PrintErrorCode("ChangeFrameResolution ChangeStreaming", errorCode);
                                                            }
                                                        }
                                                    }
                                                    break;
                                            }
                                        }                                       
                                    }
                                    break;
                                // Raises integration time by 100 on every device, clamped to the
                                // reported maximum.
                                case (int)ConsoleKey.U:  //U键，增加积分时间
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            // The range is always queried for 640x480, whatever
                                            // resolution the device is running.
                                            errorCode = Cyvelin.SYSDKInterface.GetIntegralTimeRange(devices[i].m_nDeviceID, Cyvelin.SYResolution.SYRESOLUTION_640_480, ref nIntegralTimeMin[i], ref nIntegralTimeMax[i]);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetIntegralTimeRange success, IntegralTimeMin:" + nIntegralTimeMin[i].ToString() + " IntegralTimeMax:" + nIntegralTimeMax[i].ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetIntegralTimeRange", errorCode);
                                            }

                                            // A failed read leaves the slot at its previous value,
                                            // which starts at 0, and the step below still uses it.
                                            errorCode = Cyvelin.SYSDKInterface.GetIntegralTime(devices[i].m_nDeviceID, ref nIntegralTime[i]);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetIntegralTime success, IntegralTime:" + nIntegralTime[i].ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetIntegralTime", errorCode);
                                            }

                                            // Worked case: maximum 3000 and current 2950 give
                                            // 3050, which is clamped to 3000 and sent; a current
                                            // value of 3000 or more prints the message and sends
                                            // nothing.
                                            if(nIntegralTime[i] >= nIntegralTimeMax[i])
                                            {
                                                Console.WriteLine("IntegralTime already be Max");
                                            }
                                            else
                                            {
                                                nIntegralTime[i] += 100;
                                                if (nIntegralTime[i] >= nIntegralTimeMax[i])
                                                {
                                                    nIntegralTime[i] = nIntegralTimeMax[i];
                                                }
                                                // The new value is kept in the array even if
                                                // SetIntegralTime fails, but the next key press
                                                // reads it again from the device.
                                                errorCode = Cyvelin.SYSDKInterface.SetIntegralTime(devices[i].m_nDeviceID, nIntegralTime[i]);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    Console.WriteLine("SetIntegralTime success, IntegralTime:" + nIntegralTime[i].ToString());
                                                }
                                                else
                                                {
                                                    PrintErrorCode("SetIntegralTime", errorCode);
                                                }
                                            }
                                            
                                        }
                                    }
                                    break;
                                // Lowers integration time by 100 on every device, clamped to the
                                // reported minimum.
                                case (int)ConsoleKey.D:  //D键，减少积分时间
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            // Same range query as the U key, again fixed at
                                            // 640x480.
                                            errorCode = Cyvelin.SYSDKInterface.GetIntegralTimeRange(devices[i].m_nDeviceID, Cyvelin.SYResolution.SYRESOLUTION_640_480, ref nIntegralTimeMin[i], ref nIntegralTimeMax[i]);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetIntegralTimeRange success, IntegralTimeMin:" + nIntegralTimeMin[i].ToString() + " IntegralTimeMax:" + nIntegralTimeMax[i].ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetIntegralTimeRange", errorCode);
                                            }

                                            // A failed read leaves the previous slot value in
                                            // place for the step below.
                                            errorCode = Cyvelin.SYSDKInterface.GetIntegralTime(devices[i].m_nDeviceID, ref nIntegralTime[i]);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetIntegralTime success, IntegralTime:" + nIntegralTime[i].ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetIntegralTime", errorCode);
                                            }

                                            // Worked case: minimum 100 and current 150 give 50,
                                            // which is clamped to 100 and sent; a current value of
                                            // 100 or less prints the message and sends nothing.
                                            if (nIntegralTime[i] <= nIntegralTimeMin[i])
                                            {
                                                Console.WriteLine("IntegralTime already be Min");
                                            }
                                            else
                                            {
                                                nIntegralTime[i] -= 100;
                                                if (nIntegralTime[i] <= nIntegralTimeMin[i])
                                                {
                                                    nIntegralTime[i] = nIntegralTimeMin[i];
                                                }
                                                errorCode = Cyvelin.SYSDKInterface.SetIntegralTime(devices[i].m_nDeviceID, nIntegralTime[i]);
                                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                                {
                                                    Console.WriteLine("SetIntegralTime success, IntegralTime:" + nIntegralTime[i].ToString());
                                                }
                                                else
                                                {
                                                    PrintErrorCode("SetIntegralTime", errorCode);
                                                }
                                            }

                                        }

                                    }
                                    break;
                                // Toggles the filter on every device by reading the current
                                // setting and sending its inverse.
                                case (int)ConsoleKey.F:  //F键，切换滤波器
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            // If GetFilter fails bFilter stays false, so the
                                            // toggle switches the filter on.
                                            Boolean bFilter = false;
                                            errorCode = Cyvelin.SYSDKInterface.GetFilter(devices[i].m_nDeviceID, ref bFilter);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetFilter success, Filter:" + bFilter.ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetFilter", errorCode);
                                            }

                                            bFilter = !bFilter;
                                            
                                             errorCode = Cyvelin.SYSDKInterface.SetFilter(devices[i].m_nDeviceID, bFilter);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("SetFilter success, Filter:" + bFilter.ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFilter", errorCode);
                                            }
                                        }
                                    }
                                    break;
                                // Toggles mirroring on every device by reading the current setting
                                // and sending its inverse.
                                case (int)ConsoleKey.M: //9. 设置镜像参数
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            // If GetMirror fails bIsMirror stays false, so the
                                            // toggle switches mirroring on.
                                            Boolean bIsMirror = false;
                                            errorCode = Cyvelin.SYSDKInterface.GetMirror(devices[i].m_nDeviceID, ref bIsMirror);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetMirror success, Mirror:" + bIsMirror.ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetMirror", errorCode);
                                            }

                                            bIsMirror = !bIsMirror;

                                            errorCode = Cyvelin.SYSDKInterface.SetMirror(devices[i].m_nDeviceID, bIsMirror);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("SetMirror success, Mirror:" + bIsMirror.ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetMirror", errorCode);
                                            }
                                        }
                                    }
                                    break;
                                // Toggles flipping on every device by reading the current setting
                                // and sending its inverse.
                                case (int)ConsoleKey.I: //I键，设置翻转参数
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            // If GetFlip fails bIsFlip stays false, so the toggle
                                            // switches flipping on.
                                            Boolean bIsFlip = false;
                                            errorCode = Cyvelin.SYSDKInterface.GetFlip(devices[i].m_nDeviceID, ref bIsFlip);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("GetFlip success, Flip:" + bIsFlip.ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("GetFlip", errorCode);
                                            }

                                            bIsFlip = !bIsFlip;

                                            errorCode = Cyvelin.SYSDKInterface.SetFlip(devices[i].m_nDeviceID, bIsFlip);
                                            if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                            {
                                                Console.WriteLine("SetFlip success, Flip:" + bIsFlip.ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFlip", errorCode);
                                            }
                                        }
                                    }
                                    break;
                                // Requests a point-cloud file from every registered device. The
                                // file is written by ProcessFrameData on that device's next depth
                                // frame in the per-frame path, so a device streaming RGBD, or one
                                // without depth frames, never writes one.
                                case (int)ConsoleKey.P:// Save Current points of the cloud
                                    {
                                        for (uint i = 0; i < (uint)nNum; i++)
                                        {
                                            Boolean bSavePCL;
                                            
                                            // Only IDs added during setup are set; checking first
                                            // keeps the indexer from adding new keys.
                                            if (g_mapSavePCL.TryGetValue(devices[i].m_nDeviceID, out bSavePCL))
                                            {
                                                g_mapSavePCL[devices[i].m_nDeviceID] = true;
                                            }
                                            
                                        }                                        
                                    }
                                    break;
                            }
                        } while (!bExitLoop && Array.IndexOf(bOpenStreaming, true) >= 0);

                        // Stops only the streams that started successfully during setup.
                        for (uint i = 0; i < (uint)nNum; i++)
                        {
                            if (bOpenStreaming[i])
                            {
                                //6. 停止出流
                                errorCode = Cyvelin.SYSDKInterface.StopStreaming(devices[i].m_nDeviceID);
                                if (errorCode == Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
                                {
                                    Console.WriteLine("StopStreaming Success");
                                }
                                else
                                {                                
                                    PrintErrorCode("StopStreaming", errorCode);
                                }
                            }
                        }
                    }
                    else
                    {                        
                        PrintErrorCode("FindDevice2", errorCode);
                    }
                }
                else
                {
                    // Reached when the device count is 0; the printed code is the success value
                    // from the first FindDevice call.
                    PrintErrorCode("FindDevice", errorCode);
                }
            }
            else
            {                
                PrintErrorCode("FindDevice", errorCode);
            }

            //8. 释放内存，关闭SDK
            errorCode = Cyvelin.SYSDKInterface.UnInitSDK();
            // UnInitSDK runs on every path, including when init or the device search failed.
            if (errorCode != Cyvelin.SYErrorCode.SYERROR_CODE_NONE)
            {                
                PrintErrorCode("UnInitSDK", errorCode);
            }
        }
    }
}
