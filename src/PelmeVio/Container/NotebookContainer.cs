/*
 * Holds Notebook records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class NotebookContainer
{
    public Dictionary<int, Notebook> dataDic 
        = new Dictionary<int, Notebook>();
}
}
