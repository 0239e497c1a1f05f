/*
 * Token stand-in: the PKCS#11 driver of a USB token, made of SoftHSM2 and this shim. Every
 * function is handed on to /usr/lib/softhsm/libsofthsm2.so but two:
 *  - C_GetSlotList with tokenPresent lists only initialized tokens (SoftHSM adds a blank one);
 *  - C_WaitForSlotEvent reports the first such token once (a token plugged in when the program
 *    starts), answers CKR_NO_EVENT under CKF_DONT_BLOCK, and otherwise blocks (SoftHSM answers
 *    CKR_FUNCTION_NOT_SUPPORTED).
 */
#include <dlfcn.h>
#include <unistd.h>
#include <p11-kit/pkcs11.h>

static CK_FUNCTION_LIST shim;
static CK_FUNCTION_LIST_PTR real;
static int reported;

static CK_RV initialized_slots(CK_SLOT_ID_PTR list, CK_ULONG_PTR count)
{
    CK_ULONG n = 0, k = 0, i;
    CK_RV rv = real->C_GetSlotList(CK_TRUE, NULL, &n);
    if (rv != CKR_OK)
        return rv;
    CK_SLOT_ID all[n + 1];
    rv = real->C_GetSlotList(CK_TRUE, all, &n);
    if (rv != CKR_OK)
        return rv;
    for (i = 0; i < n; i++) {
        CK_TOKEN_INFO info;
        if (real->C_GetTokenInfo(all[i], &info) != CKR_OK || !(info.flags & CKF_TOKEN_INITIALIZED))
            continue;
        if (list != NULL && k < *count)
            list[k] = all[i];
        k++;
    }
    rv = (list != NULL && k > *count) ? CKR_BUFFER_TOO_SMALL : CKR_OK;
    *count = k;
    return rv;
}

static CK_RV shim_GetSlotList(CK_BBOOL tokenPresent, CK_SLOT_ID_PTR list, CK_ULONG_PTR count)
{
    if (!tokenPresent)
        return real->C_GetSlotList(tokenPresent, list, count);
    return initialized_slots(list, count);
}

static CK_RV shim_WaitForSlotEvent(CK_FLAGS flags, CK_SLOT_ID_PTR slot, CK_VOID_PTR reserved)
{
    if (!reported) {
        CK_SLOT_ID first;
        CK_ULONG n = 1;
        CK_RV rv = initialized_slots(&first, &n);
        if ((rv == CKR_OK || rv == CKR_BUFFER_TOO_SMALL) && n > 0) {
            reported = 1;
            *slot = first;
            return CKR_OK;
        }
    }
    if (flags & CKF_DONT_BLOCK)
        return CKR_NO_EVENT;
    for (;;)
        sleep(3600);
}

CK_RV C_GetFunctionList(CK_FUNCTION_LIST_PTR_PTR list)
{
    if (real == NULL) {
        void *softhsm = dlopen("/usr/lib/softhsm/libsofthsm2.so", RTLD_NOW);
        CK_C_GetFunctionList get = softhsm ? (CK_C_GetFunctionList)dlsym(softhsm, "C_GetFunctionList") : NULL;
        if (get == NULL || get(&real) != CKR_OK)
            return CKR_GENERAL_ERROR;
        shim = *real;
        shim.C_GetSlotList = shim_GetSlotList;
        shim.C_WaitForSlotEvent = shim_WaitForSlotEvent;
    }
    *list = &shim;
    return CKR_OK;
}
