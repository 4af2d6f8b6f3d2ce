/* Stand-in for Windows' kernel32.dll, for running Setting and TPPenUT's
 * non-WPF code under Mono: the INI profile functions, doing the real work on
 * the file. Mono passes the strings as UTF-8; paths may use backslashes.
 * Section and key names match without regard to case, as on Windows. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **line; int n; } Lines;

static char *unixpath(const char *p)
{
    char *s = strdup(p), *c;
    for (c = s; *c; c++)
        if (*c == '\\')
            *c = '/';
    return s;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

static void add(Lines *l, const char *s)
{
    l->line = realloc(l->line, sizeof(char *) * (l->n + 1));
    l->line[l->n++] = strdup(s);
}

static Lines readfile(const char *file)
{
    Lines l = { 0, 0 };
    char buf[4096], *path = unixpath(file);
    FILE *f = fopen(path, "r");
    free(path);
    if (!f)
        return l;
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        add(&l, buf);
    }
    fclose(f);
    return l;
}

static void freelines(Lines *l)
{
    int i;
    for (i = 0; i < l->n; i++)
        free(l->line[i]);
    free(l->line);
}

/* Section name of a "[name]" line into out, or 0 when the line is none. */
static int section(const char *line, char *out, size_t size)
{
    char tmp[4096], *s, *e;
    snprintf(tmp, sizeof tmp, "%s", line);
    s = trim(tmp);
    if (*s != '[' || !(e = strchr(s, ']')))
        return 0;
    *e = 0;
    snprintf(out, size, "%s", trim(s + 1));
    return 1;
}

/* Key of a "key=value" line into out, value pointer into *value; 0 when none. */
static int entry(const char *line, char *out, size_t size, const char **value)
{
    char tmp[4096], *eq;
    snprintf(tmp, sizeof tmp, "%s", line);
    if (!(eq = strchr(tmp, '=')) || *trim(tmp) == ';')
        return 0;
    *eq = 0;
    snprintf(out, size, "%s", trim(tmp));
    *value = strchr(line, '=') + 1;
    return 1;
}

/* Index range [*first, *end) of the body of a section; returns the header index or -1. */
static int find(Lines *l, const char *app, int *first, int *end)
{
    char name[4096];
    int i, head = -1;
    for (i = 0; i < l->n; i++) {
        if (!section(l->line[i], name, sizeof name))
            continue;
        if (head >= 0)
            break;
        if (strcasecmp(name, app) == 0)
            head = i;
    }
    *first = head + 1;
    *end = i;
    return head;
}

/* Copies a list of NUL-terminated names, ending with a second NUL. */
static int putlist(char *buf, int size, char **names, int n)
{
    int pos = 0, i;
    if (size < 2) {
        if (size == 1)
            buf[0] = 0;
        return 0;
    }
    for (i = 0; i < n; i++) {
        int len = strlen(names[i]);
        if (pos + len + 2 > size) {
            memcpy(buf + pos, names[i], size - 2 - pos);
            buf[size - 2] = buf[size - 1] = 0;
            return size - 2;
        }
        memcpy(buf + pos, names[i], len + 1);
        pos += len + 1;
    }
    buf[pos] = 0;
    return pos;
}

int GetPrivateProfileString(const char *app, const char *key, const char *def,
                            char *buf, int size, const char *file)
{
    Lines l = readfile(file);
    char name[4096], *names[1024], value[4096];
    const char *v;
    int first, end, i, n = 0, len;

    if (!buf || size <= 0) {
        freelines(&l);
        return 0;
    }
    if (!app || !key) {
        for (i = 0; i < l.n && n < 1024; i++) {
            if (!app && section(l.line[i], name, sizeof name))
                names[n++] = strdup(name);
        }
        if (app && find(&l, app, &first, &end) >= 0)
            for (i = first; i < end && n < 1024; i++)
                if (entry(l.line[i], name, sizeof name, &v))
                    names[n++] = strdup(name);
        len = putlist(buf, size, names, n);
        while (n)
            free(names[--n]);
        freelines(&l);
        return len;
    }
    snprintf(value, sizeof value, "%s", def ? def : "");
    if (find(&l, app, &first, &end) >= 0)
        for (i = first; i < end; i++)
            if (entry(l.line[i], name, sizeof name, &v) && strcasecmp(name, key) == 0) {
                snprintf(value, sizeof value, "%s", v);
                break;
            }
    v = trim(value);
    len = strlen(v);
    if (len > size - 1)
        len = size - 1;
    memcpy(buf, v, len);
    buf[len] = 0;
    freelines(&l);
    return len;
}

int WritePrivateProfileString(const char *app, const char *key, const char *val, const char *file)
{
    Lines l = readfile(file), out = { 0, 0 };
    char name[4096], line[8192], *path;
    const char *v;
    int first, end, i, head, done = 0;
    FILE *f;

    if (!app) {
        freelines(&l);
        return 1;
    }
    head = find(&l, app, &first, &end);
    for (i = 0; i <= l.n; i++) {
        int inside = head >= 0 && i >= head && i < end;
        if (i == end && head >= 0 && key && val && !done) {
            snprintf(line, sizeof line, "%s=%s", key, val);
            add(&out, line);            /* a new key closes its section */
            done = 1;
        }
        if (i == l.n)
            break;
        if (inside && !key)
            continue;                   /* the whole section goes */
        if (inside && i >= first && entry(l.line[i], name, sizeof name, &v) && strcasecmp(name, key) == 0) {
            if (val && !done) {
                snprintf(line, sizeof line, "%s=%s", key, val);
                add(&out, line);
            }
            done = 1;
            continue;
        }
        add(&out, l.line[i]);
    }
    if (key && val && !done) {
        snprintf(line, sizeof line, "[%s]", app);
        add(&out, line);
        snprintf(line, sizeof line, "%s=%s", key, val);
        add(&out, line);
    }
    path = unixpath(file);
    f = fopen(path, "w");
    free(path);
    if (f)
        for (i = 0; i < out.n; i++)
            fprintf(f, "%s\r\n", out.line[i]);
    freelines(&l);
    freelines(&out);
    return f ? (fclose(f), 1) : 0;
}
