// Stand-in for the SQLite3 wrapper class (sqlite-net style) the app's XLua wraps name: only the
// four enums, with SQLite's own public codes and flags.
using System;

public static class SQLite3
{
    public enum ColType
    {
        Integer = 1,
        Float = 2,
        Text = 3,
        Blob = 4,
        Null = 5,
    }

    /// <summary>SQLite's primary result codes.</summary>
    public enum Result
    {
        OK = 0, Error = 1, Internal = 2, Perm = 3, Abort = 4, Busy = 5, Locked = 6, NoMem = 7,
        ReadOnly = 8, Interrupt = 9, IOErr = 10, Corrupt = 11, NotFound = 12, Full = 13,
        CantOpen = 14, Protocol = 15, Empty = 16, Schema = 17, TooBig = 18, Constraint = 19,
        Mismatch = 20, Misuse = 21, NoLFS = 22, Auth = 23, Format = 24, Range = 25, NotADB = 26,
        Notice = 27, Warning = 28, Row = 100, Done = 101,
    }

    /// <summary>SQLite's extended result codes: a primary code in the low byte.</summary>
    public enum ExtendedResult
    {
        IOErrRead = 10 | (1 << 8), IOErrShortRead = 10 | (2 << 8), IOErrWrite = 10 | (3 << 8),
        IOErrFsync = 10 | (4 << 8), IOErrDirFsync = 10 | (5 << 8), IOErrTruncate = 10 | (6 << 8),
        IOErrFstat = 10 | (7 << 8), IOErrUnlock = 10 | (8 << 8), IOErrRdlock = 10 | (9 << 8),
        IOErrDelete = 10 | (10 << 8), IOErrBlocked = 10 | (11 << 8), IOErrNoMem = 10 | (12 << 8),
        IOErrAccess = 10 | (13 << 8), IOErrCheckReservedLock = 10 | (14 << 8), IOErrLock = 10 | (15 << 8),
        IOErrClose = 10 | (16 << 8), IOErrDirClose = 10 | (17 << 8), IOErrShmOpen = 10 | (18 << 8),
        IOErrShmSize = 10 | (19 << 8), IOErrShmLock = 10 | (20 << 8), IOErrShmMap = 10 | (21 << 8),
        IOErrSeek = 10 | (22 << 8), IOErrDeleteNoEnt = 10 | (23 << 8), IOErrMmap = 10 | (24 << 8),
        LockedSharedCache = 6 | (1 << 8), BusyRecovery = 5 | (1 << 8), BusySnapshot = 5 | (2 << 8),
        CantOpenNoTempDir = 14 | (1 << 8), CantOpenIsDir = 14 | (2 << 8), CantOpenFullPath = 14 | (3 << 8),
        CorruptVTab = 11 | (1 << 8), ReadOnlyRecovery = 8 | (1 << 8), ReadOnlyCantLock = 8 | (2 << 8),
        ReadOnlyRollback = 8 | (3 << 8), AbortRollback = 4 | (2 << 8), ConstraintCheck = 19 | (1 << 8),
        ConstraintCommitHook = 19 | (2 << 8), ConstraintForeignKey = 19 | (3 << 8), ConstraintFunction = 19 | (4 << 8),
        ConstraintNotNull = 19 | (5 << 8), ConstraintPrimaryKey = 19 | (6 << 8), ConstraintTrigger = 19 | (7 << 8),
        ConstraintUnique = 19 | (8 << 8), ConstraintVTab = 19 | (9 << 8), NoticeRecoverWAL = 27 | (1 << 8),
        NoticeRecoverRollback = 27 | (2 << 8), WarningAutoIndex = 28 | (1 << 8),
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1, ReadWrite = 2, Create = 4,
        NoMutex = 0x8000, FullMutex = 0x10000,
        SharedCache = 0x20000, PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000,
    }
}
