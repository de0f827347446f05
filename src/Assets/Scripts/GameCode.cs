/*
 * An empty serializable class with no fields or behaviour beyond a default constructor.
 */
using System;

[Serializable]
public class GameCode
{   
    public GameCode()
    {
    }
}
