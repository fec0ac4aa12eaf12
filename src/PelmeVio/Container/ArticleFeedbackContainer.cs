/*
 * Holds ArticleFeedback records in a public dictionary keyed by an int, created empty.
 */
using System.Collections.Generic;
using PelmeVio.DataClass;


namespace PelmeVio.Container
{
//========== Auto Generated Code ==========

public class ArticleFeedbackContainer
{
    public Dictionary<int, ArticleFeedback> dataDic 
        = new Dictionary<int, ArticleFeedback>();
}
}
