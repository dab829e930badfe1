/* Stand-in for user32.dll's SetParent, the one Windows call that ArpRest makes: Linux has no
 * user32.dll, so under Mono the call comes here (libuser32.so, built by gcc beside ArpRest.dll).
 * It changes nothing and answers 0, "no previous parent". */
void *SetParent(void *child, void *newParent)
{
    (void)child;
    (void)newParent;
    return 0;
}
