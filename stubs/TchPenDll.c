/* Stand-in for TchPenDll.dll, the pen receiver (dongle) and touch-panel
 * driver: a device that these machines lack. It keeps one receiver with two
 * paired pens and a panel in memory, answers each entry point that Setting
 * reaches with that state, and prints one line to stderr for each call that
 * changes it. Strings (char* in C#) are UTF-16. Results: 1 is success. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define OK 1
#define ERR_PEN_ID 10
#define ERR_DONGLE_ID 11
#define ERR_PARAMETER 40
#define MAXPEN 10
#define NUM_ALL 100

#pragma pack(push, 1)
typedef struct { uint32_t PenID; uint8_t ConnectType; } PENREQ;
typedef struct { int32_t hwnd; uint32_t MsgID; } MSGINFO;
typedef struct { uint32_t uiMode, UiNum; } DISPSET;
#pragma pack(pop)

/* Byte sizes of the pen parameters, by parameter number (PenIODllAPI's NUM_*). */
static const int psize[16] = { 0, 3, 33, 1, 3, 2, 3, 5, 4, 8, 4, 4, 8, 1, 1, 1 };

typedef struct {
    uint32_t id;                /* unique pen ID, 0 = free slot */
    uint8_t param[16][33];
    uint8_t version[4];
    uint16_t voltage;           /* 1/100 V */
    int8_t rssi;
    int selected;
} PEN;

static uint32_t dongle_id = 0x00C0FFEE;
static uint8_t channel = 11;
static uint8_t dongle_version[4] = { '1', '0', '2', '0' }; /* characters, as shown */
static uint8_t dongle_mac[8] = { 0x00, 0x12, 0x4B, 0x00, 0x01, 0x02, 0x03, 0x04 };
static PEN pens[MAXPEN];
static int initialized, pairing, input_mode, eraser_area;
static uint8_t eraser[MAXPEN];
static DISPSET display = { 0, 2 };
static uint16_t device_instance[4][260];
static int fw_progress = -1;
static uint16_t com_port[10] = { 'C', 'O', 'M', '3', 0 };

static void log_line(const char *what, long a, long b)
{
    fprintf(stderr, "TchPenDll: %s %ld %ld\n", what, a, b);
}

static void setup(void)
{
    int i;
    static int done;
    if (done)
        return;
    done = 1;
    for (i = 0; i < 2; i++) {
        PEN *p = &pens[i];
        p->id = 0x1001 + i;
        memcpy(p->version, i ? "2101" : "2100", 4);
        p->voltage = 140 - 20 * i;      /* 1.40 V and 1.20 V */
        p->rssi = -50 - 30 * i;
        p->param[1][0] = 1;             /* MODE: mode 1, touch level 100 */
        p->param[1][1] = 100;
        p->param[2][0] = 2;             /* TABLE: two points */
        p->param[2][3] = 0xFF; p->param[2][4] = 0x0F;   /* press[1] = 4095 */
        p->param[2][19] = 0xFF; p->param[2][20] = 0x0F; /* thick[1] = 4095 */
        memcpy(p->param[8], &p->id, 4);
        memcpy(p->param[11], &dongle_id, 4);
        p->param[10][1] = 2;            /* switch 2: right click */
        p->param[10][2] = 10;           /* switch 3: eraser */
    }
}

static PEN *pen(const PENREQ *req)
{
    int i;
    setup();
    for (i = 0; req && i < MAXPEN; i++)
        if (pens[i].id && pens[i].id == req->PenID)
            return &pens[i];
    return NULL;
}

int PenIODllInitializeUT(uint8_t connect, MSGINFO info)
{
    setup();
    initialized = 1;
    log_line("initialize", info.MsgID, connect);
    return 1;
}

void PenIODllFinalizeUT(uint8_t connect)
{
    initialized = 0;
    log_line("finalize", connect, 0);
}

uint32_t IsZigbeeDeviceExist(void) { return 1; }

uint32_t IsPanelExist(int32_t *kind)
{
    if (kind)
        *kind = 1;              /* PanleKind_PN_LT70 */
    return 1;
}

uint32_t GetDongleParam(uint32_t id, uint32_t type, void *out)
{
    setup();
    if (type == 1) { memcpy(out, &dongle_id, 4); return OK; }
    if (id != dongle_id)
        return ERR_DONGLE_ID;
    if (type == 2) { *(uint8_t *)out = channel; return OK; }
    if (type == 4) { memcpy(out, dongle_mac, 8); return OK; }
    return ERR_PARAMETER;
}

uint32_t SetDongleParam(uint32_t id, uint32_t type, const void *in)
{
    if (id != dongle_id)
        return ERR_DONGLE_ID;
    if (type == 2) {
        uint8_t ch = *(const uint8_t *)in;
        if (ch < 11 || ch > 26)
            return ERR_PARAMETER;
        channel = ch;
        log_line("channel", ch, 0);
        return OK;
    }
    return ERR_PARAMETER;
}

uint32_t GetDongleParamSw(uint32_t id, uint32_t type, uint32_t penid, void *out)
{
    PENREQ req = { penid, 0 };
    PEN *p = pen(&req);
    if (id != dongle_id)
        return ERR_DONGLE_ID;
    if (!p)
        return ERR_PEN_ID;
    memcpy(out, p->param[10], 4);
    return OK;
}

uint32_t GetDongleVersion(uint32_t id, uint8_t *version)
{
    memcpy(version, dongle_version, 4);
    return OK;
}

uint32_t GetPairingList(uint32_t id, uint32_t *num, uint32_t *ids)
{
    int i;
    setup();
    if (id != dongle_id)
        return ERR_DONGLE_ID;
    *num = 0;
    for (i = 0; i < MAXPEN; i++) {
        ids[i] = pens[i].id;
        if (pens[i].id)
            (*num)++;
    }
    return OK;
}

uint32_t DetetePairing(uint32_t id, int all, uint32_t penid)
{
    int i;
    if (id != dongle_id)
        return ERR_DONGLE_ID;
    for (i = 0; i < MAXPEN; i++)
        if (all || pens[i].id == penid)
            pens[i].id = 0;
    log_line("delete pairing", all, penid);
    return OK;
}

uint32_t SetPairingMode(uint32_t id, int enable, int32_t penid)
{
    if (id != dongle_id)
        return ERR_DONGLE_ID;
    pairing = enable;
    log_line("pairing mode", enable, penid);
    return OK;
}

uint32_t QueryPairingStatus(uint32_t *status)
{
    *status = pairing ? 1 : 0;
    return OK;
}

void SetPenNum(const uint32_t *ids) { setup(); }

uint32_t GetPenParam(const PENREQ *req, uint32_t type, uint8_t *out)
{
    PEN *p = pen(req);
    int t, pos = 0;
    if (!p)
        return ERR_PEN_ID;
    if (type == NUM_ALL) {              /* PEN_PARAM1_ST: parameters 1 to 8 in a row */
        for (t = 1; t <= 8; t++)
            memcpy(out + pos, p->param[t], psize[t]), pos += psize[t];
        return OK;
    }
    if (type < 1 || type > 15)
        return ERR_PARAMETER;
    memcpy(out, p->param[type], psize[type]);
    return OK;
}

uint32_t SetPenParam(const PENREQ *req, uint32_t type, const uint8_t *in)
{
    PEN *p = pen(req);
    int t, pos = 0;
    if (!p)
        return ERR_PEN_ID;
    if (type == NUM_ALL) {
        for (t = 1; t <= 8; t++)
            memcpy(p->param[t], in + pos, psize[t]), pos += psize[t];
    } else if (type >= 1 && type <= 15) {
        memcpy(p->param[type], in, psize[type]);
    } else {
        return ERR_PARAMETER;
    }
    log_line("pen param", p->id, type);
    return OK;
}

uint32_t GetVoltage(const PENREQ *req, uint16_t *voltage, uint16_t *threshold)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    *voltage = p->voltage;
    *threshold = 90;
    return OK;
}

uint32_t GetRssi(const PENREQ *req, int8_t *rssi)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    *rssi = p->rssi;
    return OK;
}

uint32_t GetPenData(const PENREQ *req, uint8_t *data)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    memset(data, 0, 9);                 /* PEN_DATA_ST: no switch pressed */
    return OK;
}

uint32_t GetPenVersion(const PENREQ *req, uint8_t *version)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    memcpy(version, p->version, 4);
    return OK;
}

uint32_t SetSelect(const PENREQ *req, int select)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    p->selected = select;
    log_line("select", p->id, select);
    return OK;
}

uint32_t QueryPenSelectStatus(const PENREQ *req, uint32_t *status)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    *status = p->selected ? 2 : 0;
    return OK;
}

uint32_t GetPenStatus(const PENREQ *req, int32_t *status)
{
    PEN *p = pen(req);
    if (!p)
        return ERR_PEN_ID;
    *status = p->selected;
    return OK;
}

uint32_t TimerStart(const PENREQ *req) { return pen(req) ? OK : ERR_PEN_ID; }

/* Key name and code of a switch's key function. */
uint32_t GetExpFunctionButton(const PENREQ *req, uint32_t sw, uint16_t *name, uint8_t *code)
{
    static const char *keys[4] = { "Enter", "Tab", "Esc", "Space" };
    PEN *p = pen(req);
    int i;
    if (!p)
        return ERR_PEN_ID;
    if (sw > 3)
        return ERR_PARAMETER;
    for (i = 0; keys[sw][i]; i++)
        name[i] = (uint8_t)keys[sw][i];
    name[i] = 0;
    *code = (uint8_t)(0x0D + sw);
    return OK;
}

uint32_t GetComPortName(uint16_t *name)
{
    memcpy(name, com_port, sizeof com_port);
    return OK;
}

uint32_t SetComPortName(const uint16_t *name)
{
    int i;
    for (i = 0; i < 9 && name[i]; i++)
        com_port[i] = name[i];
    com_port[i] = 0;
    log_line("com port", i, 0);
    return OK;
}

uint32_t SetInputMode(uint32_t mode)
{
    if (mode > 3)
        return ERR_PARAMETER;
    input_mode = mode;
    log_line("input mode", mode, 0);
    return OK;
}

uint32_t GetInputMode(uint32_t *mode)
{
    *mode = input_mode;
    return OK;
}

uint32_t SetEraserButton(int32_t n, const uint8_t *buttons)
{
    int i;
    for (i = 0; i < n && i < MAXPEN; i++)
        eraser[i] = buttons[i];
    log_line("eraser buttons", n, n > 0 ? buttons[0] : 0);
    return OK;
}

uint32_t SetEraserArea(void) { eraser_area = 1; log_line("eraser area", 1, 0); return OK; }

uint32_t SetDisplayInfo(uint32_t num) { return num <= 4 ? OK : ERR_PARAMETER; }

uint32_t GetMultiDisplaySetting(DISPSET *s)
{
    *s = display;
    return OK;
}

uint32_t SetMultiDisplaySetting(const DISPSET *s)
{
    display = *s;
    log_line("multi display", s->uiMode, s->UiNum);
    return OK;
}

/* Fills the device-instance path of the panel touched for display index. */
uint32_t SetMultiDisplayIndex(uint32_t index, uint16_t *path, uint32_t bytes)
{
    char text[64];
    uint32_t i, n;
    if (index > 3)
        return ERR_PARAMETER;
    snprintf(text, sizeof text, "HID\\VID_04DD&PID_9A%02X\\%u", index + 1, index + 1);
    n = strlen(text);
    if ((n + 1) * 2 > bytes)
        return ERR_PARAMETER;
    for (i = 0; i <= n; i++)
        path[i] = (uint8_t)text[i];
    log_line("display index", index, 0);
    return OK;
}

uint32_t SetMultiDisplayDeviceInstance(uint32_t index, const uint16_t *path, uint32_t bytes)
{
    uint32_t i;
    if (index > 3)
        return ERR_PARAMETER;
    for (i = 0; i < 259 && i * 2 < bytes && path[i]; i++)
        device_instance[index][i] = path[i];
    device_instance[index][i] = 0;
    log_line("device instance", index, i);
    return OK;
}

uint32_t CancelMultiDisplayIndex(void) { log_line("cancel display index", 0, 0); return OK; }

uint32_t TchPenSetSecurityInfo(const uint16_t *path) { return OK; }

/* Firmware update: kind 1 is the pen (penid is its number in the list), others the receiver.
 * The image is read from the file named at the start, so a file that cannot be read stops it. */
static uint32_t fw_kind, fw_pen;
static char fw_file[1024];

/* Size of the image file in bytes, -1 when it cannot be read. */
static long image_size(void)
{
    FILE *f = fopen(fw_file, "rb");
    long n = -1;
    if (f) {
        fseek(f, 0, SEEK_END);
        n = ftell(f);
        fclose(f);
    }
    return n;
}

uint32_t FirmUpdateStart(uint32_t kind, const uint16_t *file, uint32_t penid)
{
    uint32_t i;
    if (!file || !file[0])
        return ERR_PARAMETER;
    for (i = 0; i < sizeof fw_file - 1 && file[i]; i++)
        fw_file[i] = (char)file[i];
    fw_file[i] = 0;
    if (image_size() < 0)
        return ERR_PARAMETER;
    fw_kind = kind;
    fw_pen = penid;
    fw_progress = 0;
    log_line("firmware update start", kind, penid);
    return OK;
}

uint32_t FirmUpdate(uint32_t kind, const uint16_t *file) { return FirmUpdateStart(kind, file, 0); }

/* Each step writes a fifth of the image; once all is written the progress reads 200. */
uint32_t FirmUpdateContinue(uint32_t kind)
{
    if (fw_progress < 0 || image_size() < 0)
        return ERR_PARAMETER;
    fw_progress = fw_progress >= 80 ? 200 : fw_progress + 20;
    return OK;
}

uint32_t FirmUpdateProgress(uint32_t *progress)
{
    *progress = fw_progress < 0 ? 0 : fw_progress;
    return OK;
}

uint32_t FirmUpdateEnd(uint32_t kind)
{
    if (fw_progress != 200 || image_size() <= 0)     /* an empty image is refused */
        return ERR_PARAMETER;
    if (kind == 1 && fw_pen >= 1 && fw_pen <= MAXPEN)
        pens[fw_pen - 1].version[3]++;
    else if (kind != 1)
        dongle_version[3]++;
    fw_progress = -1;
    log_line("firmware update end", kind, fw_pen);
    return OK;
}
