// Stand-in for the Windows user32.dll / Kernel32.dll functions Exe_Awake P/Invokes; built as
// libuser32.so and libKernel32.so. There are no windows here: the game's window is the fake
// handle 1, which EnumThreadWindows reports once and the other calls accept.
#include <unistd.h>
#include <sys/syscall.h>
#include <stdint.h>

typedef int (*EnumThreadDelegate)(intptr_t hWnd, intptr_t lParam);

int EnumThreadWindows(int threadId, EnumThreadDelegate lpfn, intptr_t lParam)
{
  lpfn(1, lParam);
  return 1;
}

int GetCurrentThreadId(void) { return (int)syscall(SYS_gettid); }

int SetForegroundWindow(intptr_t hWnd) { return hWnd == 1; }

intptr_t SetWindowPos(intptr_t hWnd, int after, int x, int y, int cx, int cy, int flags) { return hWnd == 1; }

int SetWindowText(intptr_t hWnd, const char *text) { return hWnd == 1; }
