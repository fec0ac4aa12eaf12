/*
 * Holds Task records keyed by an int; the type is named in full so it resolves to this namespace's
 * Task.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class TaskContainer
{
    public Dictionary<int, PelmeVio.DataClass.Task> dataDic 
        = new Dictionary<int, PelmeVio.DataClass.Task>();
}
}
