using System;
using Boo.Lang.Runtime;

[Serializable]
public class GameCode
{   
    public GameCode()
    {
    }
}
