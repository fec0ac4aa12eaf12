/*
 * Holds DialogContent records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class DialogContentContainer
{
    public Dictionary<int, DialogContent> dataDic 
        = new Dictionary<int, DialogContent>();
}
}
