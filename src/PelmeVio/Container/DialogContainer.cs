/*
 * Holds Dialog records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class DialogContainer
{
    public Dictionary<int, Dialog> dataDic 
        = new Dictionary<int, Dialog>();
}
}
