/*
 * Stand-in for the depth camera and its native SDK (CyvelinSDK.dll), which drive a physical
 * camera over USB and cannot be had here. It exports the calls that SDKTest makes, with the
 * argument types of src/SYSDKInterface.cs and the byte-packed layouts of the src/SY*.cs structs,
 * and simulates the cameras named in the environment variable CYVELIN_SIM_DEVICES (a
 * comma-separated list such as CS20_SINGLE,CS30_DUAL; device IDs are 1, 2, ... in list order).
 * Frames show a synthetic scene: a slanted floor and a box that moves with the frame count.
 * Built by src/SDKTest/SDKTest.csproj with gcc -shared -fPIC into CyvelinSDK.dll beside the demo.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* Values of src/SYErrorCode.cs, SYDeviceType.cs, SYSupportType.cs, SYFrameType.cs,
   SYResolution.cs and SYStreamType.cs. */
enum { SUCCESS = 0, FAILED = 1, DEVICENOTEXIST = 2, DEVICENOTOPENED = 3, UNKOWNRESOLUTION = 4,
       UNKOWNFRAMETYPE = 12, UNKOWNDEVICETYPE = 13, NOSTREAMING = 22, STREAMINGEXIST = 24,
       UNKOWNSTREAMTYPE = 25, VALUEOUTOFRANGE = 30 };
enum { SUPPORT_DEPTH = 1, SUPPORT_RGB = 2 };
enum { FRAME_RAW = 1, FRAME_DEPTH = 2, FRAME_IR = 3, FRAME_RGB = 4 };
enum { RES_320_240 = 1, RES_640_480 = 2, RES_960_540 = 3, RES_1920_1080 = 4, RES_1600_1200 = 5,
       RES_800_600 = 6 };

#pragma pack(push, 1)
typedef struct { uint32_t id; int32_t type; uint32_t usbBus; uint32_t usbPorts[7];
                 uint32_t usbPortsNumber; uint32_t usbDeviceAddress; uint32_t ip; } DeviceInfo;
typedef struct { int32_t frameType; int32_t height; int32_t width; } FrameInfo;
typedef struct { int32_t frameCount; FrameInfo *frameInfo; void *data; int32_t length; } FrameData;
typedef struct { float x, y, z; } PointCloudData;
#pragma pack(pop)

/* One capability table per device type, indexed by SYDeviceType: its depth and colour
   resolutions, each list ended by 0. */
typedef struct { const char *name; int depth[3]; int rgb[3]; } Model;
static const Model models[] = {
    { "NULL", { 0 }, { 0 } },
    { "CS30_DUAL", { RES_320_240, RES_640_480, 0 }, { RES_640_480, RES_1920_1080, 0 } },
    { "CS30_SINGLE", { RES_320_240, RES_640_480, 0 }, { RES_640_480, RES_1920_1080, 0 } },
    { "CS20_DUAL", { RES_320_240, RES_640_480, 0 }, { 0 } },
    { "CS20_SINGLE", { RES_320_240, RES_640_480, 0 }, { 0 } },
    { "CS20_P", { RES_320_240, RES_640_480, 0 }, { 0 } },
    { "CS40", { RES_640_480, 0 }, { 0 } },
    { "CS40PRO", { RES_640_480, 0 }, { RES_1600_1200, 0 } },
};
#define MODEL_COUNT ((int)(sizeof(models) / sizeof(models[0])))

/* Frames each SYStreamType carries, in buffer order; index 0 (NULL) and RGBDAI carry none. */
enum { F_RAW = 1, F_DEPTH = 2, F_IR = 4, F_RGB = 8 };
static const int streamFrames[] = { 0, F_RAW, F_DEPTH, F_RGB, F_DEPTH | F_IR, F_DEPTH | F_RGB,
                                    F_DEPTH | F_IR | F_RGB, F_DEPTH | F_RGB, F_RAW | F_RGB, 0 };

#define MAX_DEVICES 16
typedef struct {
    int type, opened, streamType, depthRes, rgbRes;
    int integralTime, filter, mirror, flip;
    unsigned frameCount;
    FrameData frame;
    FrameInfo info[3];
    uint8_t *buffer;
    size_t bufferSize;
} Device;

static Device devices[MAX_DEVICES];
static int deviceCount;

static const char SDK_VERSION[] = "1.0.0-standin";

static void resolutionSize(int res, int *w, int *h)
{
    static const int sizes[][2] = { { 0, 0 }, { 320, 240 }, { 640, 480 }, { 960, 540 },
                                    { 1920, 1080 }, { 1600, 1200 }, { 800, 600 } };
    int i = (res > 0 && res < 7) ? res : 0;
    *w = sizes[i][0];
    *h = sizes[i][1];
}

static int inList(const int *list, int res)
{
    for (; *list; list++)
        if (*list == res)
            return 1;
    return 0;
}

/* Integral-time range of a depth resolution: the larger frame allows less. */
static void integralRange(int res, int *min, int *max)
{
    *min = 100;
    *max = res == RES_320_240 ? 1500 : 1000;
}

static int lookup(uint32_t id, Device **out)
{
    if (id < 1 || id > (uint32_t)deviceCount)
        return DEVICENOTEXIST;
    *out = &devices[id - 1];
    return (*out)->opened ? SUCCESS : DEVICENOTOPENED;
}

/* Length-then-fill: a null buffer only reports the length, a buffer gets at most nLength. */
static int copyString(const char *text, int32_t *nLength, char *buffer)
{
    if (buffer)
        snprintf(buffer, (size_t)*nLength, "%s", text);
    else
        *nLength = (int32_t)strlen(text) + 1;
    return SUCCESS;
}

EXPORT int GetSDKVersion(int32_t *nLength, char *strSDKVersion)
{
    return copyString(SDK_VERSION, nLength, strSDKVersion);
}

static void release(void)
{
    for (int i = 0; i < deviceCount; i++)
        free(devices[i].buffer);
    memset(devices, 0, sizeof(devices));
    deviceCount = 0;
}

EXPORT int InitSDK(void)
{
    release();
    return SUCCESS;
}

EXPORT int UnInitSDK(void)
{
    release();
    return SUCCESS;
}

/* Reads the attached cameras from CYVELIN_SIM_DEVICES; a device listed as before keeps its
   state, so the second call of the length-then-fill pair does not close it. */
EXPORT int FindDevice(int32_t *nCount, DeviceInfo *pDevice)
{
    int types[MAX_DEVICES], n = 0;
    const char *setting = getenv("CYVELIN_SIM_DEVICES");
    char list[512];
    snprintf(list, sizeof(list), "%s", setting ? setting : "");
    for (char *name = strtok(list, ", "); name && n < MAX_DEVICES; name = strtok(NULL, ", ")) {
        int t = 1;
        while (t < MODEL_COUNT && strcmp(models[t].name, name) != 0)
            t++;
        if (t == MODEL_COUNT)
            return UNKOWNDEVICETYPE;
        types[n++] = t;
    }
    for (int i = 0; i < n; i++) {
        Device *d = &devices[i];
        if (i >= deviceCount || d->type != types[i]) {
            free(d->buffer);
            memset(d, 0, sizeof(*d));
            d->type = types[i];
            d->depthRes = models[d->type].depth[0];
            d->rgbRes = models[d->type].rgb[0];
            d->integralTime = 500;
        }
        if (pDevice) {
            memset(&pDevice[i], 0, sizeof(DeviceInfo));
            pDevice[i].id = (uint32_t)i + 1;
            pDevice[i].type = types[i];
            pDevice[i].usbBus = 1;
            pDevice[i].usbPorts[0] = (uint32_t)i + 1;
            pDevice[i].usbPortsNumber = 1;
            pDevice[i].usbDeviceAddress = (uint32_t)i + 2;
        }
    }
    for (int i = n; i < deviceCount; i++) {
        free(devices[i].buffer);
        memset(&devices[i], 0, sizeof(Device));
    }
    deviceCount = n;
    *nCount = n;
    return SUCCESS;
}

EXPORT int OpenDevice(DeviceInfo *deviceInfo)
{
    Device *d;
    int result = lookup(deviceInfo->id, &d);
    if (result == DEVICENOTOPENED)
        d->opened = 1;
    return result == DEVICENOTEXIST ? result : SUCCESS;
}

/* SN and hardware version, derived from the device's type and ID. */
static int deviceText(uint32_t id, int hardware, int32_t *nLength, char *buffer)
{
    Device *d;
    char text[64];
    int result = lookup(id, &d);
    if (result != SUCCESS)
        return result;
    if (hardware)
        snprintf(text, sizeof(text), "HW%d.%u", d->type, id);
    else
        snprintf(text, sizeof(text), "%s-%06u", models[d->type].name, id);
    return copyString(text, nLength, buffer);
}

EXPORT int GetDeviceSN(uint32_t id, int32_t *nLength, char *strSN)
{
    return deviceText(id, 0, nLength, strSN);
}

EXPORT int GetDeviceHWVersion(uint32_t id, int32_t *nLength, char *strHWVersion)
{
    return deviceText(id, 1, nLength, strHWVersion);
}

/* Length-then-fill for lists: a null array only reports the count, an array gets at most
   *nCount entries. */
static int copyList(const int *list, int n, int32_t *nCount, int32_t *array)
{
    if (array)
        for (int i = 0; i < n && i < *nCount; i++)
            array[i] = list[i];
    else
        *nCount = n;
    return SUCCESS;
}

EXPORT int QueryDeviceSupportFrameType(uint32_t id, int32_t *nCount, int32_t *pSupportType)
{
    Device *d;
    int result = lookup(id, &d);
    int types[2], n = 0;
    if (result != SUCCESS)
        return result;
    types[n++] = SUPPORT_DEPTH;
    if (models[d->type].rgb[0])
        types[n++] = SUPPORT_RGB;
    return copyList(types, n, nCount, pSupportType);
}

EXPORT int QueryDeviceSupportResolution(uint32_t id, int32_t supportType, int32_t *nCount,
                                        int32_t *pResolution)
{
    Device *d;
    int result = lookup(id, &d);
    const int *list;
    int n = 0;
    if (result != SUCCESS)
        return result;
    if (supportType == SUPPORT_DEPTH)
        list = models[d->type].depth;
    else if (supportType == SUPPORT_RGB && models[d->type].rgb[0])
        list = models[d->type].rgb;
    else
        return UNKOWNFRAMETYPE;
    while (list[n])
        n++;
    return copyList(list, n, nCount, pResolution);
}

EXPORT int SetFrameResolution(uint32_t id, int32_t frameType, int32_t resolution)
{
    Device *d;
    int result = lookup(id, &d);
    if (result != SUCCESS)
        return result;
    if (frameType == FRAME_DEPTH) {
        int min, max;
        if (!inList(models[d->type].depth, resolution))
            return UNKOWNRESOLUTION;
        d->depthRes = resolution;
        integralRange(resolution, &min, &max);
        if (d->integralTime > max)
            d->integralTime = max;
    } else if (frameType == FRAME_RGB && models[d->type].rgb[0]) {
        if (!inList(models[d->type].rgb, resolution))
            return UNKOWNRESOLUTION;
        d->rgbRes = resolution;
    } else {
        return UNKOWNFRAMETYPE;
    }
    return SUCCESS;
}

static int setStream(uint32_t id, int32_t streamType, int mustStream)
{
    Device *d;
    int result = lookup(id, &d);
    int frames;
    if (result != SUCCESS)
        return result;
    if ((d->streamType != 0) != mustStream)
        return mustStream ? NOSTREAMING : STREAMINGEXIST;
    frames = streamType > 0 && streamType < 10 ? streamFrames[streamType] : 0;
    if (!frames || ((frames & F_RGB) && !models[d->type].rgb[0]))
        return UNKOWNSTREAMTYPE;
    d->streamType = streamType;
    return SUCCESS;
}

EXPORT int StartStreaming(uint32_t id, int32_t streamType)
{
    return setStream(id, streamType, 0);
}

EXPORT int ChangeStreaming(uint32_t id, int32_t streamType)
{
    return setStream(id, streamType, 1);
}

EXPORT int StopStreaming(uint32_t id)
{
    Device *d;
    int result = lookup(id, &d);
    if (result != SUCCESS)
        return result;
    if (!d->streamType)
        return NOSTREAMING;
    d->streamType = 0;
    return SUCCESS;
}

/* The scene seen at normalised image position (x, y) in [0, 1): a floor that is far at the top
   and near at the bottom, and a box that slides across it with the frame count. Returns the
   depth in millimetres; *onBox tells which surface was hit. */
static int scene(const Device *d, double x, double y, int *onBox)
{
    double boxLeft = (d->frameCount % 120) / 160.0;
    if (d->mirror)
        x = 1.0 - x;
    if (d->flip)
        y = 1.0 - y;
    *onBox = x >= boxLeft && x < boxLeft + 0.25 && y >= 0.35 && y < 0.65;
    return *onBox ? 1200 : (int)(4000 - 2500 * y);
}

static void fillDepthIR(const Device *d, int w, int h, uint16_t *depth, uint16_t *ir)
{
    for (int v = 0; v < h; v++)
        for (int u = 0; u < w; u++) {
            int onBox, z = scene(d, (u + 0.5) / w, (v + 0.5) / h, &onBox);
            if (depth)
                depth[v * w + u] = (uint16_t)z;
            if (ir) {
                long value = (long)d->integralTime * 240 / z;
                ir[v * w + u] = (uint16_t)(value > 65535 ? 65535 : value);
            }
        }
}

static uint8_t clampByte(double value)
{
    return (uint8_t)(value < 0 ? 0 : value > 255 ? 255 : value + 0.5);
}

/* Colour as packed YUYV: a grey checked floor and a red box. */
static void fillYUYV(const Device *d, int w, int h, uint8_t *yuyv)
{
    for (int v = 0; v < h; v++)
        for (int u = 0; u < w; u += 2) {
            double y2[2], r = 0, g = 0, b = 0;
            for (int k = 0; k < 2; k++) {
                int onBox, z = scene(d, (u + k + 0.5) / w, (v + 0.5) / h, &onBox);
                int check = ((u + k) * 8 / w + v * 8 / h) % 2;
                double pr = onBox ? 220 : 90 + 60 * check, pg = onBox ? 40 : pr, pb = onBox ? 40 : pr;
                pr -= (double)z / 100; pg -= (double)z / 100; pb -= (double)z / 100;
                y2[k] = 0.299 * pr + 0.587 * pg + 0.114 * pb;
                r += pr / 2; g += pg / 2; b += pb / 2;
            }
            uint8_t *p = yuyv + ((size_t)v * w + u) * 2;
            p[0] = clampByte(y2[0]);
            p[1] = clampByte(-0.169 * r - 0.331 * g + 0.5 * b + 128);
            p[2] = clampByte(y2[1]);
            p[3] = clampByte(0.5 * r - 0.419 * g - 0.081 * b + 128);
        }
}

/* A new frame set on each call, in this device's own memory, valid until its next call. */
EXPORT int GetLastFrameData(uint32_t id, FrameData **pFrameData)
{
    Device *d;
    int result = lookup(id, &d);
    int frames, dw, dh, cw, ch, n = 0;
    size_t size = 0, offset = 0;
    if (result != SUCCESS)
        return result;
    if (!d->streamType)
        return NOSTREAMING;
    frames = streamFrames[d->streamType];
    resolutionSize(d->depthRes, &dw, &dh);
    resolutionSize(d->rgbRes, &cw, &ch);
    if (frames & F_RAW)
        d->info[n++] = (FrameInfo){ FRAME_RAW, dh, dw };
    if (frames & F_DEPTH)
        d->info[n++] = (FrameInfo){ FRAME_DEPTH, dh, dw };
    if (frames & F_IR)
        d->info[n++] = (FrameInfo){ FRAME_IR, dh, dw };
    if (frames & F_RGB)
        d->info[n++] = (FrameInfo){ FRAME_RGB, ch, cw };
    for (int i = 0; i < n; i++)
        size += (size_t)d->info[i].width * d->info[i].height * 2;
    if (size > d->bufferSize) {
        free(d->buffer);
        d->buffer = malloc(size);
        d->bufferSize = d->buffer ? size : 0;
        if (!d->buffer)
            return FAILED;
    }
    d->frameCount++;
    for (int i = 0; i < n; i++) {
        FrameInfo *f = &d->info[i];
        void *p = d->buffer + offset;
        if (f->frameType == FRAME_RGB)
            fillYUYV(d, f->width, f->height, p);
        else if (f->frameType == FRAME_IR)
            fillDepthIR(d, f->width, f->height, NULL, p);
        else
            fillDepthIR(d, f->width, f->height, p, NULL);
        offset += (size_t)f->width * f->height * 2;
    }
    d->frame = (FrameData){ n, d->info, d->buffer, (int32_t)size };
    *pFrameData = &d->frame;
    return SUCCESS;
}

/* Colours depths from near (red) over green to far (blue), 3 bytes a pixel; 0 stays black. */
EXPORT int GetDepthColor(uint32_t id, int32_t nCount, const uint16_t *pDepth, uint8_t *pColor)
{
    Device *d;
    int result = lookup(id, &d);
    if (result != SUCCESS)
        return result;
    for (int i = 0; i < nCount; i++) {
        double t = (pDepth[i] - 500) / 4000.0;
        t = t < 0 ? 0 : t > 1 ? 1 : t;
        if (!pDepth[i]) {
            pColor[3 * i] = pColor[3 * i + 1] = pColor[3 * i + 2] = 0;
            continue;
        }
        pColor[3 * i] = clampByte(255 * (1 - t));
        pColor[3 * i + 1] = clampByte(255 * (1 - (t > 0.5 ? 2 * t - 1 : 1 - 2 * t)));
        pColor[3 * i + 2] = clampByte(255 * t);
    }
    return SUCCESS;
}

/* Pinhole model of the depth lens: a 70 degree horizontal field of view at any resolution. */
EXPORT int GetDepthPointCloud(uint32_t id, int32_t nWidth, int32_t nHeight, const uint16_t *pDepth,
                              PointCloudData *pPointCloud, int32_t bUndistort)
{
    Device *d;
    int result = lookup(id, &d);
    int res = 1, w, h;
    (void)bUndistort;
    if (result != SUCCESS)
        return result;
    do
        resolutionSize(res, &w, &h);
    while ((w != nWidth || h != nHeight) && ++res < 7);
    if (res == 7 || !inList(models[d->type].depth, res))
        return UNKOWNRESOLUTION;
    double f = nWidth / 1.4, cx = (nWidth - 1) / 2.0, cy = (nHeight - 1) / 2.0;
    for (int v = 0; v < nHeight; v++)
        for (int u = 0; u < nWidth; u++) {
            float z = pDepth[v * nWidth + u];
            pPointCloud[v * nWidth + u] = (PointCloudData){ (float)((u - cx) * z / f),
                                                            (float)((v - cy) * z / f), z };
        }
    return SUCCESS;
}

/* Scales the depth to the target size and converts the YUYV colour to 3-byte RGB at that size. */
EXPORT int GetRGBD(uint32_t id, int32_t nSourceDepthWidth, int32_t nSourceDepthHeight,
                   const uint16_t *pSourceDepth, int32_t nSourceRGBWidth, int32_t nSourceRGBHeight,
                   const uint8_t *pSourceRGB, int32_t nTargetWidth, int32_t nTargetHeight,
                   uint16_t *pTargetDepth, uint8_t *pTargetRGB, int32_t bTOFtoRGB)
{
    Device *d;
    int result = lookup(id, &d);
    (void)bTOFtoRGB;
    if (result != SUCCESS)
        return result;
    for (int v = 0; v < nTargetHeight; v++)
        for (int u = 0; u < nTargetWidth; u++) {
            int du = u * nSourceDepthWidth / nTargetWidth, dv = v * nSourceDepthHeight / nTargetHeight;
            int cu = u * nSourceRGBWidth / nTargetWidth, cv = v * nSourceRGBHeight / nTargetHeight;
            const uint8_t *p = pSourceRGB + ((size_t)cv * nSourceRGBWidth + (cu & ~1)) * 2;
            double y = p[cu & 1 ? 2 : 0], cb = p[1] - 128.0, cr = p[3] - 128.0;
            uint8_t *out = pTargetRGB + ((size_t)v * nTargetWidth + u) * 3;
            pTargetDepth[v * nTargetWidth + u] = pSourceDepth[dv * nSourceDepthWidth + du];
            out[0] = clampByte(y + 1.402 * cr);
            out[1] = clampByte(y - 0.344 * cb - 0.714 * cr);
            out[2] = clampByte(y + 1.772 * cb);
        }
    return SUCCESS;
}

EXPORT int GetIntegralTimeRange(uint32_t id, int32_t depthResolution, int32_t *nMin, int32_t *nMax)
{
    Device *d;
    int result = lookup(id, &d);
    if (result != SUCCESS)
        return result;
    if (!inList(models[d->type].depth, depthResolution))
        return UNKOWNRESOLUTION;
    integralRange(depthResolution, nMin, nMax);
    return SUCCESS;
}

EXPORT int GetIntegralTime(uint32_t id, int32_t *nIntegralTime)
{
    Device *d;
    int result = lookup(id, &d);
    if (result == SUCCESS)
        *nIntegralTime = d->integralTime;
    return result;
}

EXPORT int SetIntegralTime(uint32_t id, int32_t nIntegralTime)
{
    Device *d;
    int result = lookup(id, &d);
    int min, max;
    if (result != SUCCESS)
        return result;
    integralRange(d->depthRes, &min, &max);
    if (nIntegralTime < min || nIntegralTime > max)
        return VALUEOUTOFRANGE;
    d->integralTime = nIntegralTime;
    return SUCCESS;
}

/* Filter, mirror and flip: stored per device and read back; mirror and flip turn the scene. */
#define FLAG_CALLS(Name, field)                                                       \
    EXPORT int Get##Name(uint32_t id, int32_t *value)                                 \
    {                                                                                 \
        Device *d;                                                                    \
        int result = lookup(id, &d);                                                  \
        if (result == SUCCESS)                                                        \
            *value = d->field;                                                        \
        return result;                                                                \
    }                                                                                 \
    EXPORT int Set##Name(uint32_t id, int32_t value)                                  \
    {                                                                                 \
        Device *d;                                                                    \
        int result = lookup(id, &d);                                                  \
        if (result == SUCCESS)                                                        \
            d->field = value != 0;                                                    \
        return result;                                                                \
    }

FLAG_CALLS(Filter, filter)
FLAG_CALLS(Mirror, mirror)
FLAG_CALLS(Flip, flip)
