/*
 * Holds ArticleSection records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class ArticleSectionContainer
{
    public Dictionary<int, ArticleSection> dataDic 
        = new Dictionary<int, ArticleSection>();
}
}
