/*
 * Runs a console demo for depth cameras driven through SYSDKInterface. Main reads the SDK version,
 * initialises the SDK, enumerates and opens devices, prints their details, and starts a stream
 * type chosen by device model. A polling loop then fetches each streaming device's latest frame
 * block and passes it to ProcessFrameData, which walks the packed frames and shows them in OpenCV
 * windows created by CreateOpencvWindow. Keys read through Cv2.WaitKey change resolution,
 * integration time, filter, mirror or flip, or request a point-cloud file. Static dictionaries
 * keyed by device ID carry the stream type and save requests between Main and ProcessFrameData.
 */
using OpenCvSharp;
using Cyvelin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SDKTest
{
    /// <summary>
    /// Static holder for the whole demo. The dictionaries below are keyed by the SDK's device ID
    /// and shared by Main and ProcessFrameData, which Main calls directly from its polling loop on
    /// the same thread.
    /// </summary>
    public static class SYProgram
    {
        /// <summary>
        /// Holds the stream type each device was started with. Main writes it only after
        /// StartStreaming succeeds. ProcessFrameData drops frames from any device missing here, and
        /// the L and H key handlers treat presence as proof that a device is streaming.
        /// </summary>
        private static Dictionary<uint, SYStreamType> g_mapStreamType = new Dictionary<uint, SYStreamType>();
        /// <summary>
        /// One-shot point-cloud save request per device. Main seeds false for every found device,
        /// and the P key sets every entry true. ProcessFrameData writes one PCD file from the next
        /// depth frame whose colour mapping succeeds, then resets the entry to false.
        /// </summary>
        private static Dictionary<uint, bool> g_mapSavePCL = new Dictionary<uint, bool>();
        /// <summary>
        /// Seeded with false for each found device in Main, alongside g_mapSavePCL.
        /// </summary>
        private static Dictionary<uint, bool> g_mapSaveDepthOrRAW = new Dictionary<uint, bool>();

        /// <summary>
        /// (-1, -1) marks that no point is selected; on_mouse replaces it with the clicked or
        /// dragged pixel in window coordinates.
        /// </summary>
        private static OpenCvSharp.Point curMousePoint = new OpenCvSharp.Point(-1, -1);

        /// <summary>
        /// Matches OpenCvSharp's mouse-callback signature. A left-button press, or a move while
        /// LButton is the only flag set, prints and stores the pixel. Flags are compared with ==,
        /// so a drag with a modifier also held (for example Ctrl plus left button) fails both tests
        /// and leaves the stored point unchanged.
        /// </summary>
        public static void on_mouse(MouseEventTypes @event, int x, int y, MouseEventFlags flags, IntPtr userData)
        {
            if (@event == MouseEventTypes.LButtonDown || (@event == MouseEventTypes.MouseMove && flags == MouseEventFlags.LButton))
            {
                Console.WriteLine(string.Format("x:{0} y:{1}", x, y));
                curMousePoint = new OpenCvSharp.Point(x, y);
            }
            else if (flags == MouseEventFlags.LButton)
            {
                // Reached for any other event, such as a button release or double-click, whose
                // flags equal exactly LButton; it clears the point back to the no-selection
                // marker.
                curMousePoint = new OpenCvSharp.Point(-1, -1);
            }
        }

        /// <summary>
        /// Creates the named windows that ProcessFrameData later fills, suffixing each name with
        /// the device ID so several devices get separate windows. For example, device 3 streaming
        /// DEPTHIR gets depth_3 and ir_3. With bDestroyOld set, each case first destroys one other
        /// layout's windows. The names here must match ProcessFrameData's strings exactly, or
        /// ImShow opens an extra window of its own.
        /// </summary>
        public static void CreateOpencvWindow(uint nDeviceID, SYStreamType streamType, bool bDestroyOld = false)
        {
            string strWindowName;
            switch (streamType)
            {
                // NULL and any unlisted type create no window, and with bDestroyOld they destroy
                // nothing either.
                case SYStreamType.SYSTREAMTYPE_NULL:
                    break;
                case SYStreamType.SYSTREAMTYPE_RAW:
                    // Switching to RAW removes the two RGBD windows before the single raw window
                    // is created.
                    if (bDestroyOld)
                    {
                        strWindowName = string.Format("RGBD_depth_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                        strWindowName = string.Format("RGBD_RGB_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                    }
                    strWindowName = string.Format("raw_{0}", nDeviceID);
                    // WindowFlags.Normal makes the window resizable by the user, with ImShow
                    // scaling the image to fit, so large colour frames such as 1920x1080 can be
                    // shrunk on screen.
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                case SYStreamType.SYSTREAMTYPE_DEPTH:
                    // Switching to DEPTH removes only the raw window.
                    if (bDestroyOld)
                    {
                        strWindowName = string.Format("raw_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                    }
                    strWindowName = string.Format("depth_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                case SYStreamType.SYSTREAMTYPE_RGB:
                    // Switching to RGB removes only the depth window.
                    if (bDestroyOld)
                    {
                        strWindowName = string.Format("depth_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                    }
                    strWindowName = string.Format("RGB_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                case SYStreamType.SYSTREAMTYPE_DEPTHIR:
                    // Switching to DEPTHIR removes the RGB window; the depth and ir windows are
                    // then created or reused by name.
                    if (bDestroyOld)
                    {
                        strWindowName = string.Format("RGB_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                    }
                    strWindowName = string.Format("depth_{0}", nDeviceID);
                    // A combined stream type needs one window per frame kind it delivers, because
                    // ProcessFrameData shows each frame under its own name.
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    strWindowName = string.Format("ir_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                case SYStreamType.SYSTREAMTYPE_DEPTHRGB:
                    // Switching to DEPTHRGB removes the ir window.
                    if (bDestroyOld)
                    {
                        strWindowName = string.Format("ir_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                    }
                    strWindowName = string.Format("depth_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    strWindowName = string.Format("RGB_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                case SYStreamType.SYSTREAMTYPE_DEPTHIRRGB:
                    // This case has no bDestroyOld branch, so switching to it leaves any windows
                    // of an earlier layout open.
                    strWindowName = string.Format("depth_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    strWindowName = string.Format("ir_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    strWindowName = string.Format("RGB_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                case SYStreamType.SYSTREAMTYPE_RGBD:
                    // Switching to RGBD removes all three per-frame windows, because RGBD output
                    // goes to its own pair of windows.
                    if (bDestroyOld)
                    {
                        strWindowName = string.Format("depth_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                        strWindowName = string.Format("ir_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                        strWindowName = string.Format("RGB_{0}", nDeviceID);
                        Cv2.DestroyWindow(strWindowName);
                    }
                    // The RGBD_ prefix keeps these names apart from the per-frame windows; they
                    // match the merged-image display path ProcessFrameData takes for RGBD streams.
                    strWindowName = string.Format("RGBD_depth_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    strWindowName = string.Format("RGBD_RGB_{0}", nDeviceID);
                    Cv2.NamedWindow(strWindowName, WindowFlags.Normal);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// All frames reach the screen through this method. Cv2.ImShow only hands the image to the
        /// window, which repaints when Main's Cv2.WaitKey runs the GUI event loop.
        /// </summary>
        public static void ShowImgWindow(string windowName, Mat imgData)
        {
            Cv2.ImShow(windowName, imgData);
        }

        /// <summary>
        /// Decodes the native SYFrameData block that GetLastFrameData returned. m_pFrameInfo points
        /// at m_nFrameCount SYFrameInfo records stored back to back, and m_pData holds those
        /// frames' pixel payloads concatenated in the same order. Each frame's start offset is the
        /// sum of width*height*2 over the earlier frames, so every type is counted at two bytes per
        /// pixel. RGBD streams are merged through the SDK's GetRGBD; every other stream type is
        /// walked frame by frame.
        /// </summary>
        public static unsafe void ProcessFrameData(uint nDeviceID, IntPtr pFrameData)
        {
            // A device that never started streaming has no entry here, so its frames are dropped
            // without any output.
            if (!g_mapStreamType.ContainsKey(nDeviceID))//不是可用的取流流类型
            {
            }
            else
            {
                SYFrameData frameData;
                if (g_mapStreamType.TryGetValue(nDeviceID, out SYStreamType streamType))
                {
                    if (streamType == SYStreamType.SYSTREAMTYPE_RGBD)
                    {
                        // Two lookups keyed by frame type: the frame's index in the info array and
                        // the byte offset where its pixels start in m_pData. Add throws
                        // ArgumentException if a frame type appears twice in one block.
                        Dictionary<SYFrameType, int> mapFrameIndex = new Dictionary<SYFrameType, int>();
                        Dictionary<SYFrameType, int> mapFrameSize = new Dictionary<SYFrameType, int>();

                        int nPerDataSize = 0;
                        // Copies the header struct out of native memory; the pointers inside it
                        // still refer to memory returned by the SDK.
                        frameData = Marshal.PtrToStructure<SYFrameData>(pFrameData);
                        //遍历获取各帧数据在数据缓冲区中的偏移量,并建立字典，方便通过SYFrameType检索
                        for (int i = 0; i < frameData.m_nFrameCount; i++)
                        {
                            // The stride is the marshalled size of SYFrameInfo, so record i sits
                            // at m_pFrameInfo plus i times that size.
                            IntPtr iPtr = System.IntPtr.Add(frameData.m_pFrameInfo, i * Marshal.SizeOf(typeof(SYFrameInfo)));
                            SYFrameInfo frameInfo = Marshal.PtrToStructure<SYFrameInfo>(iPtr);

                            mapFrameIndex.Add(frameInfo.m_frameType, i);
                            // The offset is stored before this frame's size is added, so it marks
                            // where the frame starts. For example, with depth 640x480 first and
                            // RGB second, depth gets 0 and RGB gets 614400 (640*480*2).
                            mapFrameSize.Add(frameInfo.m_frameType, nPerDataSize);

                            // Every frame is counted at two bytes per pixel, whatever its type.
                            nPerDataSize += frameInfo.m_nFrameHeight * frameInfo.m_nFrameWidth * 2;
                        }

                        // Needs both a depth and an RGB frame in the block. If either is missing,
                        // the whole block is skipped and nothing is drawn.
                        if (mapFrameIndex.TryGetValue(SYFrameType.SYFRAMETYPE_DEPTH, out int idepth))
                        {
                            if (mapFrameIndex.TryGetValue(SYFrameType.SYFRAMETYPE_RGB, out int iRgb))
                            {
                                IntPtr iPtr = System.IntPtr.Add(frameData.m_pFrameInfo, iRgb * Marshal.SizeOf(typeof(SYFrameInfo)));
                                SYFrameInfo frameInfo = Marshal.PtrToStructure<SYFrameInfo>(iPtr);
                                // The output size comes from the RGB frame, so the merged depth
                                // image and the colour image share the RGB resolution.
                                int nWidth = frameInfo.m_nFrameWidth;
                                int nHeight = frameInfo.m_nFrameHeight;

                                // Unmanaged buffers for GetRGBD's outputs: one UInt16 per pixel
                                // for depth and three bytes per pixel for colour. At 1920x1080
                                // that is 4147200 and 6220800 bytes.
                                IntPtr pRGBDDepth = Marshal.AllocHGlobal(nWidth * nHeight * Marshal.SizeOf(typeof(UInt16)));
                                IntPtr pRGB = Marshal.AllocHGlobal(nWidth * nHeight * 3);

                                // The finally frees both buffers even when GetRGBD fails or an
                                // OpenCV call throws, so no Mat built over them may be used after
                                // this block.
                                try
                                {
                                    IntPtr iPtrDepth = System.IntPtr.Add(frameData.m_pFrameInfo, idepth * Marshal.SizeOf(typeof(SYFrameInfo)));
                                    SYFrameInfo frameInfoDepth = Marshal.PtrToStructure<SYFrameInfo>(iPtrDepth);

                                    // Starts from the block's base address as 16-bit samples.
                                    UInt16* pDepth = (UInt16*)frameData.m_pData;
                                    int nDepthSize = mapFrameSize[SYFrameType.SYFRAMETYPE_DEPTH];
                                    // pDepth is a UInt16 pointer, so adding to it moves in
                                    // two-byte steps, and the byte offset is halved first. An
                                    // offset of 614400 bytes becomes 307200 elements.
                                    pDepth += mapFrameSize[SYFrameType.SYFRAMETYPE_DEPTH] / sizeof(UInt16);

                                    // The colour pointer is a byte pointer, so the RGB byte offset
                                    // is added unchanged.
                                    byte* pRgb = (byte*)frameData.m_pData;
                                    pRgb += mapFrameSize[SYFrameType.SYFRAMETYPE_RGB];

                                    // The depth source size comes from the depth frame's own info,
                                    // while the RGB size is passed both as the colour source size
                                    // and as the output size, matching the buffers allocated
                                    // above.
                                    if (SYSDKInterface.GetRGBD(nDeviceID, frameInfoDepth.m_nFrameWidth, frameInfoDepth.m_nFrameHeight, pDepth, nWidth, nHeight, pRgb, nWidth, nHeight, pRGBDDepth, pRGB) == SYErrorCode.SYERRORCODE_SUCCESS)
                                    {
                                        // Wraps the unmanaged pRGBDDepth buffer as a 16-bit
                                        // single-channel Mat, so it is valid only until the
                                        // finally frees that buffer.
                                        Mat rgbdDepthMat = new Mat(nHeight, nWidth, MatType.CV_16UC1, pRGBDDepth);  //将UINT16 * 转换成Mat
                                        // Pixel count at RGB resolution; it sizes the
                                        // three-byte-per-pixel colour array and the copy below.
                                        int nDataSize = nWidth * nHeight;
                                        Mat colorDepth = new Mat(nHeight, nWidth, MatType.CV_8UC3);
                                        Mat colorDepth2 = new Mat(nHeight, nWidth, MatType.CV_8UC3);
                                        // GetDepthColor writes three bytes per pixel into this
                                        // managed array, which is then copied into colorDepth2's
                                        // pixel memory.
                                        byte[] pDepthColorArr = new byte[nDataSize * 3];

                                        // On success the SDK's colour rendering of depth is shown.
                                        // The RGB2BGR swap is needed because OpenCV windows expect
                                        // BGR channel order.
                                        if (SYSDKInterface.GetDepthColor(nDeviceID, nDataSize, pRGBDDepth, pDepthColorArr) == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Marshal.Copy(pDepthColorArr, 0, colorDepth2.Data, nDataSize * 3);
                                            Cv2.CvtColor(colorDepth2, colorDepth, ColorConversionCodes.RGB2BGR);
                                        }
                                        else
                                        {
                                            // Fallback grayscale rendering. NormTypes.MinMax
                                            // stretches the frame's smallest depth to 0 and its
                                            // largest to 255; with values 500 to 3000, a pixel of
                                            // 1750 maps to 127.5 and is stored as 128 in the
                                            // 16-bit output. ConvertScaleAbs then narrows the
                                            // result to 8 bits, and GRAY2BGR gives the
                                            // three-channel image shown.
                                            Mat displayImg = new Mat();
                                            Mat adjMap = new Mat(rgbdDepthMat.Size(), MatType.CV_8UC1);
                                            Cv2.Normalize(rgbdDepthMat, displayImg, 0, 255, NormTypes.MinMax, -1);
                                            Cv2.ConvertScaleAbs(displayImg, adjMap, 1);
                                            Cv2.CvtColor(adjMap, colorDepth, ColorConversionCodes.GRAY2BGR);
                                        }
                                        // The window name must equal the one CreateOpencvWindow
                                        // made for RGBD streams.
                                        string strWindowName = string.Format("RGBD_depth_{0}", nDeviceID);
                                        ShowImgWindow(strWindowName, colorDepth);

                                        // Wraps the merged colour buffer, whose bytes are in RGB
                                        // order, and converts it into colorDepth. This overwrites
                                        // the depth image that was already handed to ImShow just
                                        // above.
                                        Mat mRGB = new Mat(nHeight, nWidth, MatType.CV_8UC3, pRGB);
                                        Cv2.CvtColor(mRGB, colorDepth, ColorConversionCodes.RGB2BGR);
                                        strWindowName = string.Format("RGBD_RGB_{0}", nDeviceID);
                                        ShowImgWindow(strWindowName, colorDepth);
                                    }
                                }
                                finally
                                {
                                    // Freed only after both ImShow calls have returned.
                                    Marshal.FreeHGlobal(pRGBDDepth);
                                    Marshal.FreeHGlobal(pRGB);
                                }
                            }
                        }
                    }
                    else
                    {
                        ////遍历数据缓冲区各帧数据,根据帧的类型做不同处理,这里只作opencv显示及clple存图,收到RGB、RAW、Depth、Depth+IR数据，
                        int nPerDataSize = 0;
                        // Frames are handled in array order. Each handled case advances
                        // nPerDataSize after using its pixels, so while a case runs the offset
                        // points at the start of that frame's payload.
                        frameData = Marshal.PtrToStructure<SYFrameData>(pFrameData);
                        // A block without frame info records is skipped entirely.
                        if (frameData.m_pFrameInfo != IntPtr.Zero)
                        {
                            for (int i = 0; i < frameData.m_nFrameCount; i++)
                            {
                                IntPtr iPtr = System.IntPtr.Add(frameData.m_pFrameInfo, i * Marshal.SizeOf(typeof(SYFrameInfo)));
                                SYFrameInfo frameInfo = Marshal.PtrToStructure<SYFrameInfo>(iPtr);
                                switch (frameInfo.m_frameType)
                                {
                                    case SYFrameType.SYFRAMETYPE_RAW:
                                        {
                                            // RAW frames are 16-bit single-channel. The Mat wraps
                                            // the SDK's memory at the running offset.
                                            byte* pRAW = (byte*)frameData.m_pData;
                                            pRAW += nPerDataSize;
                                            IntPtr pRAW_1 = (IntPtr)pRAW;
                                            Mat mRaw = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_16UC1, pRAW_1);
                                            Mat displayImg = new Mat();
                                            Mat adjMap = new Mat(mRaw.Size(), MatType.CV_8UC1);
                                            // Uses the same min-max stretch as the depth fallback,
                                            // so contrast depends on each frame's own value range
                                            // rather than a fixed scale.
                                            Cv2.Normalize(mRaw, displayImg, 0, 255, NormTypes.MinMax, -1);
                                            Cv2.ConvertScaleAbs(displayImg, adjMap, 1);
                                            Mat color = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_8UC3);
                                            Cv2.CvtColor(adjMap, color, ColorConversionCodes.GRAY2BGR);
                                            string strRawWindowName = string.Format("raw_{0}", nDeviceID);
                                            ShowImgWindow(strRawWindowName, color);
                                            // Moves past this frame: width*height*2 bytes, for
                                            // example 153600 bytes at 320x240.
                                            nPerDataSize += frameInfo.m_nFrameWidth * frameInfo.m_nFrameHeight * 2;
                                        }
                                        break;
                                    case SYFrameType.SYFRAMETYPE_DEPTH:
                                        // Pixel count, for example 76800 at 320x240. It sizes the
                                        // colour array at three bytes per pixel and the point
                                        // cloud at one point per pixel.
                                        int nDataSize = frameInfo.m_nFrameHeight * frameInfo.m_nFrameWidth;
                                        byte[] pDepthColorArr = new byte[nDataSize * 3];
                                        Mat colorDepth = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_8UC3);
                                        Mat colorDepth2 = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_8UC3);
                                        // Byte pointer to this frame's 16-bit depth samples.
                                        // GetDepthColor, GetDepthPointCloud and the grayscale
                                        // fallback all read from it.
                                        byte* pDepth = (byte*)frameData.m_pData;
                                        pDepth += nPerDataSize;
                                        // Declared in the switch's shared scope, so the IR and RGB
                                        // cases below assign this same variable; moving the
                                        // declaration out of this case needs it placed above the
                                        // switch.
                                        string strWindowName = null;

                                        // Successful colour mapping also gates the point-cloud
                                        // save, because the saved rgb field is taken from
                                        // pDepthColorArr. On failure a pending save stays
                                        // requested and is tried again on the next depth frame.
                                        if (SYSDKInterface.GetDepthColor(nDeviceID, nDataSize, (IntPtr)pDepth, pDepthColorArr) == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Marshal.Copy(pDepthColorArr, 0, colorDepth2.Data, nDataSize * 3);
                                            Cv2.CvtColor(colorDepth2, colorDepth, ColorConversionCodes.RGB2BGR);

                                            // TryGetValue covers devices missing from the map;
                                            // only a true entry set by the P key leads to a save.
                                            if (g_mapSavePCL.TryGetValue(nDeviceID, out bool isPCL))
                                            {
                                                if (isPCL)
                                                {
                                                    // One SYPointCloudData per depth pixel. The finally
                                                    // below frees it whether GetDepthPointCloud fails or
                                                    // file writing throws.
                                                    IntPtr pPointCloudData = Marshal.AllocHGlobal(nDataSize * Marshal.SizeOf(typeof(SYPointCloudData)));
                                                    try
                                                    {
                                                        // Width and height tell the SDK how to read the
                                                        // depth frame. The loop below pairs point j with
                                                        // colour bytes 3j to 3j+2, so both are taken in the
                                                        // same pixel order.
                                                        if (SYSDKInterface.GetDepthPointCloud(nDeviceID, frameInfo.m_nFrameWidth, frameInfo.m_nFrameHeight, (IntPtr)pDepth, pPointCloudData, false) == SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            // 获取程序当前目录， 创建pcldata目录
                                                            string strCurrentDirectory = Directory.GetCurrentDirectory();
                                                            // Files go under pcldata in the process's current
                                                            // working directory, which need not be the
                                                            // executable's folder. CreateDirectory does nothing
                                                            // if the folder already exists.
                                                            string strPCLDataDirectory = Path.Combine(strCurrentDirectory, "pcldata");
                                                            Directory.CreateDirectory(strPCLDataDirectory);

                                                            // 生成保存数据的文件名和文件路径
                                                            string strPCLDataFileName = string.Format("{0}_PointCloudData_{1}.pcd", nDeviceID, DateTime.Now.Ticks);

                                                            // The tick count in the name keeps successive saves
                                                            // from one device apart; device 5 produces
                                                            // 5_PointCloudData_ followed by the tick count and
                                                            // .pcd.
                                                            string strPCLDataFilePath = Path.Combine(strPCLDataDirectory, strPCLDataFileName);

                                                            // 保存点云数据
                                                            using (StreamWriter writer = new StreamWriter(strPCLDataFilePath))
                                                            {
                                                                // ASCII PCD header with four fields of four bytes
                                                                // each: x, y and z as floats and rgb as an unsigned
                                                                // integer.
                                                                writer.WriteLine("# .PCD v0.7 - Point Cloud Data file format");
                                                                writer.WriteLine("VERSION 0.7");
                                                                writer.WriteLine("FIELDS x y z rgb");
                                                                writer.WriteLine("SIZE 4 4 4 4");
                                                                writer.WriteLine("TYPE F F F U");
                                                                writer.WriteLine("COUNT 1 1 1 1");
                                                                // HEIGHT 1, with WIDTH and POINTS equal to the pixel
                                                                // count, writes an unorganised cloud, so 320x240
                                                                // depth gives 76800 lines.
                                                                writer.WriteLine($"WIDTH {nDataSize}");
                                                                writer.WriteLine("HEIGHT 1");
                                                                // VIEWPOINT is the identity pose: a zero translation
                                                                // followed by the unit quaternion 1 0 0 0.
                                                                writer.WriteLine("VIEWPOINT 0 0 0 1 0 0 0");
                                                                writer.WriteLine($"POINTS {nDataSize}");
                                                                writer.WriteLine("DATA ascii");

                                                                // 将点云数据写入文件
                                                                SYPointCloudData* pCVecPtrData = (SYPointCloudData*)pPointCloudData.ToPointer();
                                                                // Every pixel is written, so the number of data
                                                                // lines matches the POINTS value in the header.
                                                                for (int j = 0; j < nDataSize; j++)
                                                                {
                                                                    // 获取RGB
                                                                    uint value32Bits = (uint)(pDepthColorArr[j * 3] << 16 |
                                                                                              pDepthColorArr[j * 3 + 1] << 8 |
                                                                                              pDepthColorArr[j * 3 + 2]); // 0x00RRGGBB, the PCD rgb layout
                                                                    // Invariant formatting keeps a '.' decimal separator
                                                                    // whatever the machine's culture, as the PCD text
                                                                    // format needs. The rgb value is written as a
                                                                    // decimal integer; for example, colour bytes 255,
                                                                    // 128, 0 pack to 0xFF8000 and are written as
                                                                    // 16744448.
                                                                    writer.WriteLine(FormattableString.Invariant($"{pCVecPtrData[j].m_fltX} {pCVecPtrData[j].m_fltY} {pCVecPtrData[j].m_fltZ} {value32Bits}"));
                                                                }
                                                            }

                                                            // Prints the full path, so the file can be found
                                                            // even when the working directory is not the program
                                                            // folder.
                                                            Console.WriteLine("File saved to: " + strPCLDataFilePath);
                                                            // Clearing the flag makes each P press produce one
                                                            // file per device instead of one per frame.
                                                            g_mapSavePCL[nDeviceID] = false;
                                                        }
                                                    }
                                                    finally
                                                    {
                                                        Marshal.FreeHGlobal(pPointCloudData);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Fallback when GetDepthColor fails: a grayscale
                                            // stretch of the raw depth, as in the RGBD path. No
                                            // point cloud is saved on this branch, even if
                                            // requested.
                                            byte* pDepthRAW = (byte*)frameData.m_pData;
                                            pDepthRAW += nPerDataSize;
                                            IntPtr pDepthRAW_1 = (IntPtr)pDepthRAW;
                                            Mat mDepthMat = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_16UC1, pDepthRAW_1);
                                            Mat displayImg = new Mat();
                                            Mat adjMap = new Mat(mDepthMat.Size(), MatType.CV_8UC1);
                                            Cv2.Normalize(mDepthMat, displayImg, 0, 255, NormTypes.MinMax, -1);
                                            Cv2.ConvertScaleAbs(displayImg, adjMap, 1);
                                            Cv2.CvtColor(adjMap, colorDepth, ColorConversionCodes.GRAY2BGR);
                                        }

                                        // Both colouring branches fill colorDepth, so one display
                                        // call covers them.
                                        strWindowName = string.Format("depth_{0}", nDeviceID);

                                        ShowImgWindow(strWindowName, colorDepth);
                                        // The offset advances after display, whichever colouring
                                        // branch ran.
                                        nPerDataSize += frameInfo.m_nFrameHeight * frameInfo.m_nFrameWidth * 2;
                                        break;
                                    case SYFrameType.SYFRAMETYPE_IR:
                                        byte* pIR = (byte*)frameData.m_pData;
                                        pIR += nPerDataSize;

                                        IntPtr pIR_1 = (IntPtr)pIR;
                                        // IR is 16-bit. After the min-max stretch, ConvertScaleAbs
                                        // yields an 8-bit single-channel Mat that is shown
                                        // directly as grayscale.
                                        Mat mIR = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_16UC1, pIR_1);
                                        Mat adjMapIR = new Mat();
                                        Mat colorIR = new Mat();
                                        Cv2.Normalize(mIR, adjMapIR, 0, 255, NormTypes.MinMax, -1);
                                        Cv2.ConvertScaleAbs(adjMapIR, colorIR, 1);

                                        strWindowName = string.Format("ir_{0}", nDeviceID);

                                        ShowImgWindow(strWindowName, colorIR);
                                        // Same two-bytes-per-pixel step as the other frame types.
                                        nPerDataSize += frameInfo.m_nFrameHeight * frameInfo.m_nFrameWidth * 2;

                                        break;
                                    case SYFrameType.SYFRAMETYPE_RGB:
                                        byte* pRgb = (byte*)frameData.m_pData;
                                        pRgb += nPerDataSize;
                                        IntPtr pRgb_I = (IntPtr)pRgb;
                                        // Colour arrives as packed YUYV, two bytes per pixel,
                                        // hence CV_8UC2. This also matches the width*height*2
                                        // offset step.
                                        Mat mRGB = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_8UC2, pRgb_I);
                                        Mat mRGB2 = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_8UC3);
                                        Mat mRGB3 = new Mat(frameInfo.m_nFrameHeight, frameInfo.m_nFrameWidth, MatType.CV_8UC3);
                                        // YUYV is decoded to RGB first, and then a channel swap
                                        // gives the BGR order that ImShow expects.
                                        Cv2.CvtColor(mRGB, mRGB2, ColorConversionCodes.YUV2RGB_YUYV);
                                        Cv2.CvtColor(mRGB2, mRGB3, ColorConversionCodes.RGB2BGR);
                                        strWindowName = string.Format("RGB_{0}", nDeviceID);

                                        ShowImgWindow(strWindowName, mRGB3);
                                        // Advances past the YUYV payload, for example 4147200
                                        // bytes at 1920x1080.
                                        nPerDataSize += frameInfo.m_nFrameHeight * frameInfo.m_nFrameWidth * 2;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints the enum's name for the code, or its number if the value has no named member. For
        /// example, a failed open prints the label OpenDevice followed by the code.
        /// </summary>
        public static void PrintErrorCode(string strFunc, SYErrorCode errorCode)
        {
            Console.WriteLine(string.Format("{0} errorcode: {1}", strFunc, errorCode));
        }

        /// <summary>
        /// Runs the whole demo in a fixed order: version, InitSDK, device discovery, per-device
        /// open and configuration, the display loop, StopStreaming and UnInitSDK. Variable-length
        /// SDK queries use two calls: the first reports only the needed length, the caller
        /// allocates that much, and the second fills it. Failures are printed, and the run carries
        /// on to the next step instead of exiting.
        /// </summary>
        public static void Main(string[] args)
        {
            Console.WriteLine("CyvelinCSharpSDK Test Demo");

            //1、获取SDK版本号
            int nLength = 0;
            // The first call only reports the length of the version string. A reported length of
            // zero skips the second call without any message.
            SYErrorCode errCode = SYSDKInterface.GetSDKVersion(ref nLength);
            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
            {
                if (nLength > 0)
                {
                    // Capacity matches the reported length, so the second call has room to write
                    // the string.
                    StringBuilder str = new StringBuilder(nLength);
                    errCode = SYSDKInterface.GetSDKVersion(ref nLength, str);
                    if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                    {
                        Console.WriteLine("SDKVersion:" + str);
                    }
                    else
                    {
                        PrintErrorCode("GetSDKVersion2", errCode);
                    }
                }
            }
            else
            {
                PrintErrorCode("GetSDKVersion2", errCode);
            }

            //2、初始化SDK
            errCode = SYSDKInterface.InitSDK();
            // A failure here is only printed; device discovery is still attempted.
            if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
            {
                PrintErrorCode("InitSDK", errCode);
            }
            //3、获取设备列表
            int nDeviceLen = 0;
            // Count query first; nothing is opened unless at least one device is reported.
            errCode = SYSDKInterface.FindDevice(out nDeviceLen);
            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS && nDeviceLen > 0)
            {
                // The array is sized from the first call and filled by the second. Because of out,
                // the second call may also update nDeviceLen, which sizes the state arrays below.
                var nDeviceInfo = new SYDeviceInfo[nDeviceLen];
                errCode = SYSDKInterface.FindDevice(out nDeviceLen, nDeviceInfo);
                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                {
                    //创建数组来保存设备打开状态
                    bool[] bOpenDevices = new bool[nDeviceLen];
                    // bOpenDevices[i] tracks nDeviceInfo[i]. It becomes true only after
                    // StartStreaming succeeds, and only true entries are polled for frames and
                    // later stopped.
                    System.Array.Clear(bOpenDevices, 0, bOpenDevices.Length);

                    //创建数组来保存积分时间
                    int[] nMinTime = new int[nDeviceLen];
                    // Per-device integration-time values used by the U and D keys. They are
                    // refreshed from the device before every step.
                    int[] nMaxTime = new int[nDeviceLen];
                    int[] nNowTime = new int[nDeviceLen];

                    //4、遍历设备列表，打印设备信息
                    for (uint i = 0; i < nDeviceLen; i++)//支持获取多个设备
                    {
                        // Every found device gets its flags, whether or not it opens. Two devices
                        // reporting the same ID would make Add throw ArgumentException.
                        g_mapSavePCL.Add(nDeviceInfo[i].m_nDeviceID, false);
                        g_mapSaveDepthOrRAW.Add(nDeviceInfo[i].m_nDeviceID, false);
                        // The printed index is i + 1, so the first device appears as 1.
                        Console.WriteLine(string.Format("Device1 {0}: ID = {1}, Type = {2}", i + 1, nDeviceInfo[i].m_nDeviceID, nDeviceInfo[i].m_deviceType));
                        //打开设备
                        {
                            // Passed by ref, so the SDK can update this array entry; later calls
                            // read m_nDeviceID from it.
                            errCode = SYSDKInterface.OpenDevice(ref nDeviceInfo[i]);
                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                            {
                                //get sy_set_get_deviceinfo_e
                                {
                                    int InBuflenSN = 0;
                                    // The serial number uses the same length-then-fill pattern as
                                    // the SDK version.
                                    errCode = SYSDKInterface.GetDeviceSN(nDeviceInfo[i].m_nDeviceID, ref InBuflenSN);
                                    if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                    {
                                        if (InBuflenSN > 0)
                                        {
                                            System.Text.StringBuilder str = new System.Text.StringBuilder(InBuflenSN);
                                            {
                                                errCode = SYSDKInterface.GetDeviceSN(nDeviceInfo[i].m_nDeviceID, ref InBuflenSN, str);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    // The serial label uses the zero-based index i,
                                                    // unlike the one-based listing above.
                                                    Console.WriteLine("SN{0}:{1}", i, str);
                                                }
                                                else
                                                {
                                                    PrintErrorCode("GetDeviceSN", errCode);
                                                }
                                            }
                                        }
                                    }

                                    // Resets the length so the hardware-version query starts from
                                    // zero rather than from the serial's size.
                                    InBuflenSN = 0;
                                    errCode = SYSDKInterface.GetDeviceHWVersion(nDeviceInfo[i].m_nDeviceID, ref InBuflenSN);
                                    if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                    {
                                        if (InBuflenSN > 0)
                                        {
                                            System.Text.StringBuilder str = new System.Text.StringBuilder(InBuflenSN);
                                            {
                                                errCode = SYSDKInterface.GetDeviceHWVersion(nDeviceInfo[i].m_nDeviceID, ref InBuflenSN, str);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    Console.WriteLine("HWVersion{0}:{1}", i, str);
                                                }
                                                else
                                                {
                                                    PrintErrorCode("GetDeviceHWVersion2", errCode);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Reached when the length query succeeded but reported
                                            // zero, so the printed code is the success value.
                                            PrintErrorCode("GetDeviceHWVersion", errCode);
                                        }
                                    }
                                }

                                //get sy_func_idc_property_e
                                {
                                    int InSupportTypeLen = 0;
                                    SYSupportType[] sySupportTypes = null;
                                    // Nested two-call queries: the supported frame types first,
                                    // then each type's supported resolutions, all printed. A
                                    // failure for one type is printed and the next type is still
                                    // tried.
                                    errCode = SYSDKInterface.QueryDeviceSupportFrameType(nDeviceInfo[i].m_nDeviceID, ref InSupportTypeLen);
                                    if (errCode == SYErrorCode.SYERRORCODE_SUCCESS && InSupportTypeLen > 0)
                                    {
                                        sySupportTypes = new SYSupportType[InSupportTypeLen];
                                        errCode = SYSDKInterface.QueryDeviceSupportFrameType(nDeviceInfo[i].m_nDeviceID, ref InSupportTypeLen, sySupportTypes);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS && InSupportTypeLen > 0)
                                        {
                                            for (int j = 0; j < InSupportTypeLen; j++)
                                            {
                                                Console.WriteLine("FrameType{0}:{1}", j, sySupportTypes[j]);
                                                int InSupportResolutionLen = 0;
                                                SYResolution[] syResolutions = null;
                                                errCode = SYSDKInterface.QueryDeviceSupportResolution(nDeviceInfo[i].m_nDeviceID, sySupportTypes[j], ref InSupportResolutionLen);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS && InSupportResolutionLen > 0)
                                                {
                                                    syResolutions = new SYResolution[InSupportResolutionLen];
                                                    errCode = SYSDKInterface.QueryDeviceSupportResolution(nDeviceInfo[i].m_nDeviceID, sySupportTypes[j], ref InSupportResolutionLen, syResolutions);
                                                    if (errCode == SYErrorCode.SYERRORCODE_SUCCESS && InSupportResolutionLen > 0)
                                                    {
                                                        for (int k = 0; k < InSupportResolutionLen; k++)
                                                        {
                                                            Console.WriteLine("FrameType{0}:{1},Resolution{2}:{3}", j, sySupportTypes[j], k, syResolutions[k]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        PrintErrorCode("QueryDeviceSupportResolution2", errCode);
                                                    }
                                                }
                                                else
                                                {
                                                    PrintErrorCode("QueryDeviceSupportResolution", errCode);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            PrintErrorCode("QueryDeviceSupportFrameType2", errCode);
                                        }
                                    }
                                    else
                                    {
                                        PrintErrorCode("QueryDeviceSupportFrameType", errCode);
                                    }
                                }

                                // Stream choice by model. CS20 single and dual get 320x240 depth
                                // with DEPTHIR. CS30 models get 640x480 depth plus 1920x1080 RGB
                                // with DEPTHIRRGB. CS40 and CS40PRO get 640x480 depth with DEPTH.
                                // Other models stay open but never stream, so their bOpenDevices
                                // entry stays false.
                                switch (nDeviceInfo[i].m_deviceType)
                                {
                                    case SYDeviceType.SYDEVICETYPE_CS20_SINGLE:
                                        {
                                            // The resolution is set before StartStreaming so the
                                            // stream starts at that size. If it fails, this device
                                            // is not streamed.
                                            errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_320_240);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                //设置取流流类型,启动取流
                                                SYStreamType syStreamType = SYStreamType.SYSTREAMTYPE_DEPTHIR;
                                                errCode = SYSDKInterface.StartStreaming(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    //存储每个设备打开取流的流的类型,方便后面做不同处理
                                                    if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out _))
                                                    {
                                                        // An existing entry for this ID is overwritten and a
                                                        // new ID is added, so the map holds only the current
                                                        // stream type.
                                                        g_mapStreamType[nDeviceInfo[i].m_nDeviceID] = syStreamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                    }

                                                    // Marked only after streaming succeeds, so the
                                                    // polling loop never asks a device that has not
                                                    // started for frames.
                                                    bOpenDevices[i] = true;
                                                    // Called with bDestroyOld left false, since no
                                                    // earlier window layout exists at startup.
                                                    CreateOpencvWindow(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                }
                                                else
                                                {
                                                    PrintErrorCode("StartStreaming", errCode);
                                                }
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFrameResolution Depth", errCode);
                                            }
                                        }
                                        break;
                                    case SYDeviceType.SYDEVICETYPE_CS20_DUAL:
                                        {
                                            errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_320_240);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                // CS20 dual starts the same depth-plus-IR stream as
                                                // CS20 single.
                                                SYStreamType syStreamType = SYStreamType.SYSTREAMTYPE_DEPTHIR;
                                                errCode = SYSDKInterface.StartStreaming(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[nDeviceInfo[i].m_nDeviceID] = syStreamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                    }
                                                    bOpenDevices[i] = true;
                                                    CreateOpencvWindow(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                }
                                                else
                                                {
                                                    PrintErrorCode("StartStreaming", errCode);
                                                }
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFrameResolution Depth", errCode);
                                            }
                                        }
                                        break;
                                    case SYDeviceType.SYDEVICETYPE_CS30_DUAL:
                                    case SYDeviceType.SYDEVICETYPE_CS30_SINGLE:
                                        {
                                            // Both the depth and RGB resolutions must succeed
                                            // before streaming; a failure on either leaves this
                                            // device not streaming.
                                            errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_640_480);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_RGB, SYResolution.SYRESOLUTION_1920_1080);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    // DEPTHIRRGB delivers three frames per block, shown
                                                    // in the depth_, ir_ and RGB_ windows.
                                                    SYStreamType syStreamType = SYStreamType.SYSTREAMTYPE_DEPTHIRRGB;
                                                    errCode = SYSDKInterface.StartStreaming(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                    if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                    {
                                                        if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out _))
                                                        {
                                                            g_mapStreamType[nDeviceInfo[i].m_nDeviceID] = syStreamType;
                                                        }
                                                        else
                                                        {
                                                            g_mapStreamType.Add(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                        }
                                                        bOpenDevices[i] = true;
                                                        CreateOpencvWindow(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                    }
                                                }
                                                else
                                                {
                                                    PrintErrorCode("SetFrameResolution RGB", errCode);
                                                }
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFrameResolution Depth", errCode);
                                            }
                                        }
                                        break;
                                    case SYDeviceType.SYDEVICETYPE_CS40:
                                        {
                                            errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_640_480);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                //设置取流流类型,启动取流
                                                SYStreamType syStreamType = SYStreamType.SYSTREAMTYPE_DEPTH;
                                                errCode = SYSDKInterface.StartStreaming(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    //存储每个设备打开取流的流的类型,方便后面做不同处理
                                                    if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[nDeviceInfo[i].m_nDeviceID] = syStreamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                    }

                                                    bOpenDevices[i] = true;
                                                    CreateOpencvWindow(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                }
                                                else
                                                {
                                                    PrintErrorCode("StartStreaming", errCode);
                                                }
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFrameResolution Depth", errCode);
                                            }
                                        }
                                        break;
                                    case SYDeviceType.SYDEVICETYPE_CS40PRO:
                                        {
                                            errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_640_480);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                //设置取流流类型,启动取流
                                                SYStreamType syStreamType = SYStreamType.SYSTREAMTYPE_DEPTH;
                                                errCode = SYSDKInterface.StartStreaming(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                                {
                                                    //存储每个设备打开取流的流的类型,方便后面做不同处理
                                                    if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out _))
                                                    {
                                                        g_mapStreamType[nDeviceInfo[i].m_nDeviceID] = syStreamType;
                                                    }
                                                    else
                                                    {
                                                        g_mapStreamType.Add(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                    }

                                                    bOpenDevices[i] = true;
                                                    CreateOpencvWindow(nDeviceInfo[i].m_nDeviceID, syStreamType);
                                                }
                                                else
                                                {
                                                    PrintErrorCode("StartStreaming", errCode);
                                                }
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetFrameResolution Depth", errCode);
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                PrintErrorCode("OpenDevice", errCode);
                            }
                        }
                    }

                    // Main loop: poll every streaming device, then handle at most one key per
                    // pass. Each pass takes up to about 30 ms plus processing, because WaitKey
                    // waits that long for input.
                    while (true)
                    {
                        //Get Data
                        for (int i = 0; i < nDeviceLen; i++)//取出其中打开成功过的设备进行取数据，并显示在OpenCV窗体
                        {
                            if (bOpenDevices[i])
                            {
                                IntPtr pData = IntPtr.Zero;
                                // Returns a pointer to a frame block held by the SDK.
                                // ProcessFrameData reads it within this pass and does not keep it;
                                // a failed fetch only skips this device for the current pass.
                                errCode = SYSDKInterface.GetLastFrameData(nDeviceInfo[i].m_nDeviceID, ref pData);
                                if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                {
                                    //处理数据,用OpenCV展示图
                                    ProcessFrameData(nDeviceInfo[i].m_nDeviceID, pData);
                                }
                            }
                        }

                        bool isBack = false;
                        // WaitKey reads a key only while an OpenCV window has focus, and it also
                        // runs the event loop that repaints images given to ImShow. It returns -1
                        // when no key arrives within 30 ms, and -1 matches no case below.
                        var key = Cv2.WaitKey(30);
                        // Subtracting 32 maps lower case onto upper case: 'l' (108) becomes 76,
                        // which is the value of ConsoleKey.L. ConsoleKey letter values equal their
                        // upper-case character codes, so the case labels below match either case.
                        if (key >= 'a' && key <= 'z') key -= 'a' - 'A';//lower-case letter keys act as upper-case
                        switch (key)
                        {
                            // ConsoleKey.Escape is 27, the same code WaitKey returns for the Esc
                            // key.
                            case (int)ConsoleKey.Escape://Esc推出Demo程序
                                isBack = true;
                                // The windows are closed before streaming stops below.
                                Cv2.DestroyAllWindows();
                                break;
                            case (int)ConsoleKey.L://L-Light Change Resolution to low
                                {
                                    // Applies low resolution to every found device. The
                                    // stream-type lookup limits it to devices that actually
                                    // started streaming.
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        switch (nDeviceInfo[i].m_deviceType)
                                        {
                                            case SYDeviceType.SYDEVICETYPE_CS30_DUAL:
                                            case SYDeviceType.SYDEVICETYPE_CS30_SINGLE:
                                                if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out SYStreamType syStreamType))
                                                {
                                                    // RGBD streams are left at their current resolution.
                                                    if (g_mapStreamType[nDeviceInfo[i].m_nDeviceID] != SYStreamType.SYSTREAMTYPE_RGBD)
                                                    {
                                                        // CS30 models go to 320x240 depth and 640x480 RGB.
                                                        // Each failure is printed, but the following call
                                                        // still runs.
                                                        errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_320_240);
                                                        if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            PrintErrorCode("SetFrameResolution Depth", errCode);
                                                        }

                                                        errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_RGB, SYResolution.SYRESOLUTION_640_480);
                                                        if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            PrintErrorCode("SetFrameResolution RGB", errCode);
                                                        }

                                                        // Re-applies streaming with the unchanged stored
                                                        // stream type after the resolution calls. The window
                                                        // layout stays the same, and only the frame sizes in
                                                        // later blocks differ.
                                                        errCode = SYSDKInterface.ChangeStreaming(nDeviceInfo[i].m_nDeviceID, g_mapStreamType[nDeviceInfo[i].m_nDeviceID]);
                                                        if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            PrintErrorCode("ChangeFrameResolution ChangeStreaming", errCode);
                                                        }
                                                    }
                                                }
                                                break;
                                            case SYDeviceType.SYDEVICETYPE_CS20_DUAL:
                                                if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out SYStreamType syStreamType1))
                                                {
                                                    // CS20 dual has only a depth resolution to change.
                                                    // CS20 single, CS40 and CS40PRO fall through to
                                                    // default and are left unchanged.
                                                    errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_320_240);
                                                    if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                    {
                                                        PrintErrorCode("SetFrameResolution Depth", errCode);
                                                    }

                                                    errCode = SYSDKInterface.ChangeStreaming(nDeviceInfo[i].m_nDeviceID, g_mapStreamType[nDeviceInfo[i].m_nDeviceID]);
                                                    if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                    {
                                                        PrintErrorCode("ChangeFrameResolution ChangeStreaming", errCode);
                                                    }
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.H://H-Light Change Resolution to High
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        switch (nDeviceInfo[i].m_deviceType)
                                        {
                                            case SYDeviceType.SYDEVICETYPE_CS30_DUAL:
                                            case SYDeviceType.SYDEVICETYPE_CS30_SINGLE:
                                                if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out SYStreamType syStreamType))
                                                {
                                                    if (g_mapStreamType[nDeviceInfo[i].m_nDeviceID] != SYStreamType.SYSTREAMTYPE_RGBD)
                                                    {
                                                        // The high setting restores the CS30 startup values:
                                                        // 640x480 depth and 1920x1080 RGB.
                                                        errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_640_480);
                                                        if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            PrintErrorCode("SetFrameResolution Depth High", errCode);
                                                        }

                                                        errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_RGB, SYResolution.SYRESOLUTION_1920_1080);
                                                        if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            PrintErrorCode("SetFrameResolution RGB High", errCode);
                                                        }

                                                        errCode = SYSDKInterface.ChangeStreaming(nDeviceInfo[i].m_nDeviceID, g_mapStreamType[nDeviceInfo[i].m_nDeviceID]);
                                                        if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                        {
                                                            PrintErrorCode("ChangeFrameResolution ChangeStreaming", errCode);
                                                        }
                                                    }
                                                }
                                                break;
                                            case SYDeviceType.SYDEVICETYPE_CS20_DUAL:
                                                if (g_mapStreamType.TryGetValue(nDeviceInfo[i].m_nDeviceID, out SYStreamType syStreamType1))
                                                {
                                                    // CS20 dual goes to 640x480 depth here, above the
                                                    // 320x240 it started with.
                                                    errCode = SYSDKInterface.SetFrameResolution(nDeviceInfo[i].m_nDeviceID, SYFrameType.SYFRAMETYPE_DEPTH, SYResolution.SYRESOLUTION_640_480);
                                                    if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                    {
                                                        PrintErrorCode("SetFrameResolution Depth High", errCode);
                                                    }

                                                    errCode = SYSDKInterface.ChangeStreaming(nDeviceInfo[i].m_nDeviceID, g_mapStreamType[nDeviceInfo[i].m_nDeviceID]);
                                                    if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
                                                    {
                                                        PrintErrorCode("ChangeFrameResolution ChangeStreaming", errCode);
                                                    }
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.U://U-Change intergraltime+
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        // The range is read for 640x480 whatever the current
                                        // resolution, and for every found device, including ones
                                        // that never streamed. A failed read leaves the previous
                                        // array values in place, which the comparisons below then
                                        // use.
                                        errCode = SYSDKInterface.GetIntegralTimeRange(nDeviceInfo[i].m_nDeviceID, SYResolution.SYRESOLUTION_640_480, ref nMinTime[i], ref nMaxTime[i]);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetIntegralTimeRange success, IntegralTimeMin:" + nMinTime[i].ToString() + " IntegralTimeMax:" + nMaxTime[i].ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetIntegralTimeRange", errCode);
                                        }

                                        errCode = SYSDKInterface.GetIntegralTime(nDeviceInfo[i].m_nDeviceID, ref nNowTime[i]);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetIntegralTime success, IntegralTime:" + nNowTime[i].ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetIntegralTime", errCode);
                                        }

                                        // At or above the maximum, nothing is set and the loop
                                        // moves on to the next device.
                                        if (nNowTime[i] >= nMaxTime[i])
                                        {
                                            Console.WriteLine("IntegralTime already be Max");
                                            continue;
                                        }
                                        else
                                        {
                                            // Steps up by 100 and clamps to the maximum: with a
                                            // maximum of 4000 and a current value of 3950, the sum
                                            // 4050 is clamped to 4000.
                                            nNowTime[i] += 100;
                                            if (nNowTime[i] >= nMaxTime[i])
                                                nNowTime[i] = nMaxTime[i];
                                            errCode = SYSDKInterface.SetIntegralTime(nDeviceInfo[i].m_nDeviceID, nNowTime[i]);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                Console.WriteLine("SetIntegralTime success, IntegralTime:" + nNowTime[i].ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetIntegralTime", errCode);
                                            }
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.D://D-Change intergraltime-
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        // Reads the same 640x480 range as the U key before
                                        // stepping down.
                                        errCode = SYSDKInterface.GetIntegralTimeRange(nDeviceInfo[i].m_nDeviceID, SYResolution.SYRESOLUTION_640_480, ref nMinTime[i], ref nMaxTime[i]);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetIntegralTimeRange success, IntegralTimeMin:" + nMinTime[i].ToString() + " IntegralTimeMax:" + nMaxTime[i].ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetIntegralTimeRange", errCode);
                                        }

                                        errCode = SYSDKInterface.GetIntegralTime(nDeviceInfo[i].m_nDeviceID, ref nNowTime[i]);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetIntegralTime success, IntegralTime:" + nNowTime[i].ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetIntegralTime", errCode);
                                        }

                                        // At or below the minimum, nothing is set and the loop
                                        // moves on to the next device.
                                        if (nNowTime[i] <= nMinTime[i])
                                        {
                                            Console.WriteLine("IntegralTime already be Min");
                                            continue;
                                        }
                                        else
                                        {
                                            // Steps down by 100 and clamps to the minimum: with a
                                            // minimum of 50 and a current value of 120, the result
                                            // 20 is raised to 50.
                                            nNowTime[i] -= 100;
                                            if (nNowTime[i] <= nMinTime[i])
                                                nNowTime[i] = nMinTime[i];
                                            errCode = SYSDKInterface.SetIntegralTime(nDeviceInfo[i].m_nDeviceID, nNowTime[i]);
                                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                            {
                                                Console.WriteLine("SetIntegralTime success, IntegralTime:" + nNowTime[i].ToString());
                                            }
                                            else
                                            {
                                                PrintErrorCode("SetIntegralTime", errCode);
                                            }
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.F://F-Filter
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        // If GetFilter fails, bFilter stays false, so the toggle
                                        // below turns the filter on.
                                        bool bFilter = false;
                                        errCode = SYSDKInterface.GetFilter(nDeviceInfo[i].m_nDeviceID, ref bFilter);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetFilter success, Filter:" + bFilter.ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetFilter", errCode);
                                        }

                                        // Each device is toggled from its own state, so devices
                                        // that started in different states stay opposite to each
                                        // other.
                                        bFilter = !bFilter;

                                        errCode = SYSDKInterface.SetFilter(nDeviceInfo[i].m_nDeviceID, bFilter);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("SetFilter success, Filter:" + bFilter.ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("SetFilter", errCode);
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.M://M-Mirror
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        // If GetMirror fails, bMirror stays false, so the toggle
                                        // below turns mirroring on.
                                        bool bMirror = false;
                                        errCode = SYSDKInterface.GetMirror(nDeviceInfo[i].m_nDeviceID, ref bMirror);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetMirror success, Mirror:" + bMirror.ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetMirror", errCode);
                                        }

                                        bMirror = !bMirror;

                                        errCode = SYSDKInterface.SetMirror(nDeviceInfo[i].m_nDeviceID, bMirror);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("SetMirror success, Mirror:" + bMirror.ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("SetMirror", errCode);
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.I://I-Filp
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        // If GetFlip fails, bFlip stays false, so the toggle below
                                        // turns flipping on.
                                        bool bFlip = false;
                                        errCode = SYSDKInterface.GetFlip(nDeviceInfo[i].m_nDeviceID, ref bFlip);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("GetFlip success, Flip:" + bFlip.ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("GetFlip", errCode);
                                        }

                                        bFlip = !bFlip;

                                        errCode = SYSDKInterface.SetFlip(nDeviceInfo[i].m_nDeviceID, bFlip);
                                        if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                                        {
                                            Console.WriteLine("SetFlip success, Flip:" + bFlip.ToString());
                                        }
                                        else
                                        {
                                            PrintErrorCode("SetFlip", errCode);
                                        }
                                    }
                                }
                                break;
                            case (int)ConsoleKey.P://P-SavePCL
                                {
                                    for (int i = 0; i < nDeviceLen; i++)
                                    {
                                        // This only records the request. ProcessFrameData writes
                                        // the file on this device's next depth frame, so a device
                                        // that is not streaming depth keeps the flag set.
                                        if (g_mapSavePCL.TryGetValue(nDeviceInfo[i].m_nDeviceID, out bool isSave))
                                        {
                                            g_mapSavePCL[nDeviceInfo[i].m_nDeviceID] = true;
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        // Array.IndexOf returns -1 when no entry is true, so the loop also ends
                        // right after the first pass when nothing streams.
                        if (isBack || Array.IndexOf(bOpenDevices, true) < 0)//no device streams: no window can take a key
                        {
                            break;
                        }
                    }

                    //6、停止取流
                    for (int i = 0; i < nDeviceLen; i++)
                    {
                        // Only devices whose StartStreaming succeeded are stopped.
                        if (bOpenDevices[i])
                        {
                            errCode = SYSDKInterface.StopStreaming(nDeviceInfo[i].m_nDeviceID);
                            if (errCode == SYErrorCode.SYERRORCODE_SUCCESS)
                            {
                                Console.WriteLine("StopStreaming Success");
                            }
                            else
                            {
                                PrintErrorCode("StopStreaming", errCode);
                            }
                        }
                    }
                }
                else
                {
                    // The count query succeeded but filling the list failed, so no device was
                    // opened.
                    PrintErrorCode("FindDevice2", errCode);
                }
            }
            else
            {
                PrintErrorCode("FindDevice", errCode);
            }

            //10、反初始化SDK
            errCode = SYSDKInterface.UnInitSDK();
            // Runs on every path out of discovery, including when FindDevice fails or finds no
            // device.
            if (errCode != SYErrorCode.SYERRORCODE_SUCCESS)
            {
                PrintErrorCode("UnInitSDK", errCode);
            }
        }
    }
}
