/*
 * Holds Room records in a public dictionary keyed by a string, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class RoomContainer
{
    public Dictionary<string, Room> dataDic 
        = new Dictionary<string, Room>();
}
}
