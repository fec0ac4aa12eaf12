/*
 * Holds Chapter records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class ChapterContainer
{
    public Dictionary<int, Chapter> dataDic 
        = new Dictionary<int, Chapter>();
}
}
