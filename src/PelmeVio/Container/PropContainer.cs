/*
 * Holds Prop records in a public dictionary keyed by an int.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class PropContainer
{
    public Dictionary<int, Prop> dataDic 
        = new Dictionary<int, Prop>();
}
}
