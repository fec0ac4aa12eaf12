/*
 * Holds Article records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class ArticleContainer
{
    public Dictionary<int, Article> dataDic 
        = new Dictionary<int, Article>();
}
}
