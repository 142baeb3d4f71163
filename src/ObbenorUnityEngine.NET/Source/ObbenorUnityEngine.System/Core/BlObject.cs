/*
 * Abstract generic base whose Tag defaults to the type argument's name, and whose subclasses must
 * supply a log string.
 */
using UnityEngine;

public abstract class BlObject<T>
{
    private string _tag = "BlObject";
    public string Tag { set { _tag = value; } get { return _tag; } }

    //////////////////////////////////////////////////
    //Constructor
    //////////////////////////////////////////////////
    public BlObject()
    {
        // This is the unqualified type name, so a T of System.String gives a Tag of "String".
        this.Tag = typeof(T).Name;
    }

    //////////////////////////////////////////////////
    //Log
    //////////////////////////////////////////////////
    public void Log()
    {
        Log(null);
    }

    public void Log(string tag)
    {
    }

    public abstract string LogString();
}
