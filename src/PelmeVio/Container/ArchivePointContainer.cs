/*
 * Holds ArchivePoint records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class ArchivePointContainer
{
    public Dictionary<int, ArchivePoint> dataDic 
        = new Dictionary<int, ArchivePoint>();
}
}
