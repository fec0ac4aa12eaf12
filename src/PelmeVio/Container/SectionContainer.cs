/*
 * Holds Section records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class SectionContainer
{
    public Dictionary<int, Section> dataDic 
        = new Dictionary<int, Section>();
}
}
