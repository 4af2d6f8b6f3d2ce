/* Stand-in for Windows' user32.dll, for running Setting under Mono: only the
 * functions that Setting calls. There is no window manager to broadcast to,
 * so messages are accepted and dropped. */
#include <stdint.h>
#include <string.h>
#include <strings.h>
#include <stdlib.h>

static char *names[256];
static int count;

/* One stable number per name (case-insensitive), from 0xC000 on. */
int RegisterWindowMessage(const char *name)
{
    int i;
    if (!name || !*name)
        return 0;
    for (i = 0; i < count; i++)
        if (strcasecmp(names[i], name) == 0)
            return 0xC000 + i;
    if (count == 256)
        return 0;
    names[count] = strdup(name);
    return 0xC000 + count++;
}

int SendNotifyMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 1; }
int PostMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 1; }

static int notification;
void *RegisterDeviceNotification(void *recipient, void *filter, int flags) { return &notification; }
int UnregisterDeviceNotification(void *handle) { return handle == &notification; }
