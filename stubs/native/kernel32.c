/*
 * Stand-in for the Windows kernel32.dll and shlwapi.dll functions that the project's own
 * P/Invoke declarations call (WindowsApi/Kernel32, WindowsApi/ShlwApi, Utils/Dialogs), carried
 * out over POSIX for Mono on Linux. Strings arrive as UTF-16; the \\?\ prefix is dropped and
 * backslashes become slashes. Errors are left in errno as Win32 error codes, where Mono's
 * SetLastError marshalling picks them up. Mono finds this library through the dllmap in the
 * assembly's .config.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <fnmatch.h>
#include <ftw.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef uint16_t wchar;
typedef int BOOL;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_NO_MORE_FILES 18
#define ERROR_GEN_FAILURE 31
#define ERROR_FILE_EXISTS 80
#define ERROR_DIR_NOT_EMPTY 145
#define ERROR_ALREADY_EXISTS 183
#define ERROR_FILENAME_EXCED_RANGE 206
#define ERROR_MORE_DATA 234
#define MAX_PATH 260
#define INVALID_HANDLE ((void *)(intptr_t)-1)
#define FILE_ATTRIBUTE_READONLY 0x1
#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define FILE_ATTRIBUTE_ARCHIVE 0x20

static int win32_error(int err)
{
    switch (err) {
    case ENOENT: return ERROR_FILE_NOT_FOUND;
    case ENOTDIR: return ERROR_PATH_NOT_FOUND;
    case EACCES: case EPERM: case EROFS: return ERROR_ACCESS_DENIED;
    case EEXIST: return ERROR_ALREADY_EXISTS;
    case ENOTEMPTY: return ERROR_DIR_NOT_EMPTY;
    case ENAMETOOLONG: return ERROR_FILENAME_EXCED_RANGE;
    default: return ERROR_GEN_FAILURE;
    }
}

static BOOL fail(int win32) { errno = win32; return 0; }
static BOOL fail_errno(void) { return fail(win32_error(errno)); }

/* UTF-16 to UTF-8, in a new buffer the caller frees. */
static char *to_utf8(const wchar *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = 0xC0 | (c >> 6); *o++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *o++ = 0xE0 | (c >> 12); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
        else { *o++ = 0xF0 | (c >> 18); *o++ = 0x80 | ((c >> 12) & 0x3F); *o++ = 0x80 | ((c >> 6) & 0x3F); *o++ = 0x80 | (c & 0x3F); }
    }
    *o = 0;
    return out;
}

/* UTF-8 to UTF-16 into a buffer of cap characters; returns the length written. */
static size_t to_utf16(const char *s, wchar *out, size_t cap)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t n = 0;
    while (*p && n + 1 < cap) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = ((c & 7) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xE0) { c = ((c & 0xF) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p += 1; }
        if (c >= 0x10000) {
            if (n + 2 >= cap) break;
            c -= 0x10000;
            out[n++] = 0xD800 + (c >> 10);
            c = 0xDC00 + (c & 0x3FF);
        }
        out[n++] = (wchar)c;
    }
    out[n] = 0;
    return n;
}

/* A Windows path as a POSIX one: \\?\ dropped, backslashes turned to slashes. */
static char *posix_path(const wchar *w)
{
    char *p = to_utf8(w);
    if (strncmp(p, "\\\\?\\", 4) == 0) memmove(p, p + 4, strlen(p + 4) + 1);
    for (char *c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

uint32_t GetFileAttributesW(const wchar *path)
{
    struct stat st;
    char *p = posix_path(path);
    int rc = stat(p, &st);
    free(p);
    if (rc != 0) { fail_errno(); return 0xFFFFFFFFu; }
    uint32_t attrs = S_ISDIR(st.st_mode) ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_ARCHIVE;
    if (!(st.st_mode & S_IWUSR)) attrs |= FILE_ATTRIBUTE_READONLY;
    return attrs;
}

BOOL SetFileAttributesW(const wchar *path, uint32_t attrs)
{
    struct stat st;
    char *p = posix_path(path);
    int rc = stat(p, &st);
    if (rc == 0) {
        mode_t mode = st.st_mode & 07777;
        mode = (attrs & FILE_ATTRIBUTE_READONLY) ? (mode & ~(S_IWUSR | S_IWGRP | S_IWOTH)) : (mode | S_IWUSR);
        rc = chmod(p, mode);
    }
    free(p);
    return rc == 0 ? 1 : fail_errno();
}

BOOL DeleteFileW(const wchar *path)
{
    char *p = posix_path(path);
    int rc = unlink(p);
    free(p);
    return rc == 0 ? 1 : fail_errno();
}

BOOL RemoveDirectoryW(const wchar *path)
{
    char *p = posix_path(path);
    int rc = rmdir(p);
    free(p);
    return rc == 0 ? 1 : fail_errno();
}

BOOL CreateDirectoryW(const wchar *path, void *security)
{
    char *p = posix_path(path);
    int rc = mkdir(p, 0777);
    free(p);
    if (rc == 0) return 1;
    return errno == ENOENT ? fail(ERROR_PATH_NOT_FOUND) : fail_errno();
}

BOOL CreateHardLinkW(const wchar *link_name, const wchar *existing, void *security)
{
    char *l = posix_path(link_name), *e = posix_path(existing);
    int rc = link(e, l);
    free(l);
    free(e);
    return rc == 0 ? 1 : fail_errno();
}

BOOL CopyFileW(const wchar *existing, const wchar *new_name, BOOL fail_if_exists)
{
    char *s = posix_path(existing), *d = posix_path(new_name);
    int in = -1, out = -1, ok = 0;
    struct stat st;
    if ((in = open(s, O_RDONLY)) < 0 || fstat(in, &st) != 0) { fail_errno(); goto done; }
    out = open(d, O_WRONLY | O_CREAT | O_TRUNC | (fail_if_exists ? O_EXCL : 0), st.st_mode & 0777);
    if (out < 0) { if (errno == EEXIST) fail(ERROR_FILE_EXISTS); else fail_errno(); goto done; }
    char buf[65536];
    ssize_t n;
    while ((n = read(in, buf, sizeof buf)) > 0)
        if (write(out, buf, (size_t)n) != n) { fail_errno(); goto done; }
    ok = n == 0 ? 1 : fail_errno();
done:
    if (in >= 0) close(in);
    if (out >= 0) close(out);
    free(s);
    free(d);
    return ok;
}

/* The mount point that holds a real path, with a trailing slash, in a new buffer: the last
 * folder up from it that is still on its device. */
static char *mount_point(const char *real)
{
    struct stat st, up;
    char *dir = malloc(strlen(real) + 2), *parent = strdup(real);
    strcpy(dir, real);
    stat(real, &st);
    for (char *slash; (slash = strrchr(parent, '/')) != NULL; ) {
        slash[slash == parent] = 0; /* the parent folder; the root stays "/" */
        if (stat(parent, &up) != 0 || up.st_dev != st.st_dev) break;
        strcpy(dir, parent);
        if (slash == parent) break;
    }
    free(parent);
    if (dir[strlen(dir) - 1] != '/') strcat(dir, "/");
    return dir;
}

BOOL GetVolumePathNameW(const wchar *path, wchar *volume, uint32_t length)
{
    char *p = posix_path(path), *real = realpath(p, NULL);
    free(p);
    if (!real) return fail_errno();
    char *dir = mount_point(real);
    to_utf16(dir, volume, length > 32767 ? 32767 : length);
    free(dir);
    free(real);
    return 1;
}

/* PathAppend: joins more to path with one separator; an absolute more replaces path. As the
 * real one, it fails and leaves path alone when the result would not fit in MAX_PATH. */
BOOL PathAppendW(wchar *path, const wchar *more)
{
    char *p = to_utf8(path), *m = posix_path(more);
    size_t n = strlen(p);
    char *joined = malloc(n + strlen(m) + 2);
    if (m[0] == '/') strcpy(joined, m);
    else {
        strcpy(joined, p);
        if (n && p[n - 1] != '/' && p[n - 1] != '\\') strcat(joined, "/");
        strcat(joined, m);
    }
    wchar out[32768];
    size_t len = to_utf16(joined, out, 32768);
    if (len < MAX_PATH) memcpy(path, out, (len + 1) * sizeof(wchar));
    free(p);
    free(m);
    free(joined);
    return len < MAX_PATH ? 1 : fail(ERROR_FILENAME_EXCED_RANGE);
}

/* FindFirstFile / FindNextFile over a directory, matching the pattern's last part. */
typedef struct {
    uint32_t attributes;
    uint32_t times[6];
    uint32_t size_high, size_low, reserved0, reserved1;
    wchar file_name[260];
    wchar alternate_file_name[14];
} WIN32_FIND_DATAW;

enum { DIRECTORY_SEARCH = 1, LINK_SEARCH = 2 };
typedef struct { int kind; DIR *dir; char *folder; char *pattern; } find_handle;

static int next_match(find_handle *h, WIN32_FIND_DATAW *data)
{
    struct dirent *e;
    while ((e = readdir(h->dir)) != NULL) {
        if (fnmatch(h->pattern, e->d_name, 0) != 0) continue;
        memset(data, 0, sizeof *data);
        char *full = malloc(strlen(h->folder) + strlen(e->d_name) + 2);
        sprintf(full, "%s/%s", h->folder, e->d_name);
        struct stat st;
        if (stat(full, &st) == 0) {
            data->attributes = S_ISDIR(st.st_mode) ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_ARCHIVE;
            if (!(st.st_mode & S_IWUSR)) data->attributes |= FILE_ATTRIBUTE_READONLY;
            data->size_high = (uint32_t)((uint64_t)st.st_size >> 32);
            data->size_low = (uint32_t)st.st_size;
        }
        free(full);
        to_utf16(e->d_name, data->file_name, 260);
        return 1;
    }
    return 0;
}

void *FindFirstFileW(const wchar *pattern, WIN32_FIND_DATAW *data)
{
    char *p = posix_path(pattern), *slash = strrchr(p, '/');
    find_handle *h = calloc(1, sizeof *h);
    h->kind = DIRECTORY_SEARCH;
    h->folder = strdup(slash ? (slash == p ? "/" : (*slash = 0, p)) : ".");
    h->pattern = strdup(slash ? slash + 1 : p);
    free(p);
    if ((h->dir = opendir(h->folder)) != NULL && next_match(h, data)) return h;
    int err = h->dir ? ERROR_FILE_NOT_FOUND : (errno == ENOENT ? ERROR_PATH_NOT_FOUND : win32_error(errno));
    if (h->dir) closedir(h->dir);
    free(h->folder);
    free(h->pattern);
    free(h);
    errno = err;
    return INVALID_HANDLE;
}

BOOL FindNextFileW(find_handle *h, WIN32_FIND_DATAW *data)
{
    return next_match(h, data) ? 1 : fail(ERROR_NO_MORE_FILES);
}

/* The hard links of a file: every name on its volume with the same inode, relative to the
 * volume's mount point. The volume is walked only when the file has more than one name. */
typedef struct { int kind; char **names; int count, next; char *volume; } link_handle;
static dev_t wanted_dev;
static ino_t wanted_ino;
static nlink_t wanted_links;
static link_handle *collecting;

static int collect_link(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
    if (flag == FTW_F && st->st_dev == wanted_dev && st->st_ino == wanted_ino) {
        collecting->names = realloc(collecting->names, sizeof(char *) * (collecting->count + 1));
        collecting->names[collecting->count++] = strdup(path + strlen(collecting->volume));
        if ((nlink_t)collecting->count >= wanted_links) return 1;
    }
    return 0;
}

/* A name that does not fit the length the caller gives is not written: ERROR_MORE_DATA, as for
 * a buffer too small. */
static BOOL copy_link_name(link_handle *h, uint32_t *length, wchar *name)
{
    if (h->next >= h->count) return fail(ERROR_NO_MORE_FILES);
    wchar out[32768];
    size_t len = to_utf16(h->names[h->next++], out, 32768);
    if (len >= *length) { *length = (uint32_t)len + 1; return fail(ERROR_MORE_DATA); }
    memcpy(name, out, (len + 1) * sizeof(wchar));
    *length = (uint32_t)len;
    return 1;
}

void *FindFirstFileNameW(const wchar *file_name, uint32_t flags, uint32_t *length, wchar *link_name)
{
    char *p = posix_path(file_name), *real = realpath(p, NULL);
    free(p);
    struct stat st;
    if (!real || stat(real, &st) != 0) { int err = win32_error(errno); free(real); errno = err; return INVALID_HANDLE; }
    link_handle *h = calloc(1, sizeof *h);
    h->kind = LINK_SEARCH;
    h->volume = mount_point(real);
    if (st.st_nlink <= 1) {
        h->names = malloc(sizeof(char *));
        h->names[h->count++] = strdup(real + strlen(h->volume));
    } else {
        wanted_dev = st.st_dev; wanted_ino = st.st_ino; wanted_links = st.st_nlink; collecting = h;
        nftw(h->volume, collect_link, 32, FTW_PHYS | FTW_MOUNT);
        collecting = NULL;
    }
    free(real);
    if (!copy_link_name(h, length, link_name)) { free(h->volume); free(h); errno = ERROR_FILE_NOT_FOUND; return INVALID_HANDLE; }
    return h;
}

BOOL FindNextFileNameW(link_handle *h, uint32_t *length, wchar *link_name)
{
    return copy_link_name(h, length, link_name);
}

/* Closes either kind of search handle. */
BOOL FindClose(void *handle)
{
    if (*(int *)handle == DIRECTORY_SEARCH) {
        find_handle *h = handle;
        closedir(h->dir);
        free(h->folder);
        free(h->pattern);
    } else {
        link_handle *l = handle;
        for (int i = 0; i < l->count; i++) free(l->names[i]);
        free(l->names);
        free(l->volume);
    }
    free(handle);
    return 1;
}

BOOL Wow64DisableWow64FsRedirection(void **old_value) { *old_value = NULL; return 1; }
BOOL Wow64RevertWow64FsRedirection(void *old_value) { return 1; }

/* LoadLibrary, GetProcAddress and FreeLibrary over dlopen, dlsym and dlclose. */
void *LoadLibrary(const char *file_name)
{
    void *module = dlopen(file_name, RTLD_NOW | RTLD_LOCAL);
    if (!module) errno = 126; /* ERROR_MOD_NOT_FOUND */
    return module;
}

void *GetProcAddress(void *module, const char *name) { return dlsym(module, name); }
BOOL FreeLibrary(void *module) { return dlclose(module) == 0; }
