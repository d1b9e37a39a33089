/*
 * Stand-in for the host's native dialog library (EDesignData.dll) that Utils/Dialogs.cs loads
 * with LoadLibrary. It shows nothing: ConfirmNoYesWithNoteExt answers as the caller set it in
 * the environment, HOST_DIALOG_ANSWER ("yes" confirms, anything else declines) and
 * HOST_DIALOG_NOTE (the note typed into the dialog), read at each call.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar;

int ConfirmNoYesWithNoteExt(const wchar *caption, const wchar *prompt, wchar **note, int max_length)
{
    const char *answer = getenv("HOST_DIALOG_ANSWER");
    const char *text = getenv("HOST_DIALOG_NOTE");
    if (!text) text = "";
    if (note) {
        /* Always a new buffer: the marshaller reads the note back from it and frees it (it
         * would free the one it passed in as well, which Mono does not own). */
        int n = (int)strlen(text);
        if (n > max_length - 1) n = max_length - 1;
        wchar *buffer = malloc(sizeof(wchar) * (size_t)(n + 1));
        for (int i = 0; i < n; i++) buffer[i] = (unsigned char)text[i];
        buffer[n] = 0;
        *note = buffer;
    }
    return answer != NULL && strcmp(answer, "yes") == 0;
}
