/*
 * Base for asset sources: by default nothing loads, no path is known and no file exists until a
 * subclass overrides these.
 */
using UnityEngine;

public class BlDataLoader
{
    public virtual Object   Load            (string fileName)           { return null; }
    public virtual string   AbsolutePath    (string fileName)           { return null; }
    public virtual bool     IsExist         (string resourceFileName)   { return false; }
}
