/*
 * Holds Localization records in a public dictionary keyed by a string, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class LocalizationContainer
{
    public Dictionary<string, Localization> dataDic 
        = new Dictionary<string, Localization>();
}
}
