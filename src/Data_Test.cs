/*
 * Defines the message types passed through a TinyMessenger hub, which delivers each message to the
 * subscribers registered for its exact type. A publisher builds one of these objects and sends it,
 * and each subscriber reads the public fields. Classes with no fields besides Sender act as bare
 * signals: their type alone is the event. Constructors only copy their arguments into public,
 * mutable fields, with no validation, so subscribers receive whatever values the publisher
 * supplied.
 */
using UnityEngine;

public class HomeworkMessage : TinyMessenger.ITinyMessage
{
    /// <summary>
    /// Sender meets the ITinyMessage contract, but its setter is private and no constructor in
    /// these classes assigns it, so every message built here carries Sender as null.
    /// </summary>
    public object Sender { get; private set; }
}

public class BookItemMessage: TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public UI.FiveBook.BookItem bookItem;
    /// <summary>
    /// Stores the given BookItem as it is; the field is public, so any subscriber can replace it
    /// after the message is created.
    /// </summary>
    public BookItemMessage(UI.FiveBook.BookItem bookItem)
    {
        this.bookItem = bookItem;
    }
}
public class BookUICheckOrderMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class OpenLockMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class CompositionInfoMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public UI.CompositionBook.CompositionInfo compositionInfo;
    public Vector2 position;
    /// <summary>
    /// Vector2 is a Unity struct, so position is copied at construction, and later changes to the
    /// caller's vector do not reach the message.
    /// </summary>
    public CompositionInfoMessage(UI.CompositionBook.CompositionInfo compositionInfo, Vector2 position)
    {
        this.compositionInfo = compositionInfo;
        this.position = position;
    }
}

public class SecondCompositionMessage: TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class TearTapeMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class ShowGhostMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public bool isShow;
    public int times;
    /// <summary>
    /// Both values are required; times is stored unchecked, so zero or negative counts pass through
    /// to subscribers unchanged.
    /// </summary>
    public ShowGhostMessage(bool isShow, int times)
    {
        this.isShow = isShow;
        this.times = times;
    }
}

public class AddGlueMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public ToolInfo toolInfo;
    public AddGlueMessage(ToolInfo toolInfo)
    {
        this.toolInfo = toolInfo;
    }
}

public class NumberOfClickMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int feedbackId;
    public NumberOfClickMessage(int feedbackId)
    {
        this.feedbackId = feedbackId;
    }
}

public class UseScoopMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class ElectricSwitchMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class BellMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int weekIndex;
    public int hourIndex;
    public int minuteIndex;
    /// <summary>
    /// The three indices are stored exactly as given, with no range checks, so subscribers must
    /// validate them if they index arrays.
    /// </summary>
    public BellMessage(int weekIndex, int hourIndex, int minuteIndex)
    {
        this.weekIndex = weekIndex;
        this.hourIndex = hourIndex;
        this.minuteIndex = minuteIndex;
    }
}

public class MagneticBoxEmptySlotMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int index;
    public int value;
    /// <summary>
    /// index and value are independent ints with no bounds or relation enforced, e.g. (3, 0) is
    /// stored as index 3 and value 0.
    /// </summary>
    public MagneticBoxEmptySlotMessage(int index, int value)
    {
        this.index = index;
        this.value = value;
    }
}

public class ChorusPhotoItemMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public ChorusPhotoItem chorusPhotoItem;
    public ChorusPhotoItemMessage(ChorusPhotoItem chorusPhotoItem)
    {
        this.chorusPhotoItem = chorusPhotoItem;
    }
}

public class MusicBoxItemMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int itemId;
    public MusicBoxItemMessage(int itemId)
    {
        this.itemId = itemId;
    }
}

public class ChorusMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class TheatherMessage: TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class ProjectorPassMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public string sceneName;
    /// <summary>
    /// sceneName is stored unchecked, so a null or empty string reaches subscribers as is.
    /// </summary>
    public ProjectorPassMessage(string sceneName)
    {
        this.sceneName = sceneName;
    }
}

public class ProjectorChangeSceneMessage: TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class FloorMapMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public FloorMapCircle floorMapCircle;
    public FloorMapMessage(FloorMapCircle floorMapCircle)
    {
        this.floorMapCircle = floorMapCircle;
    }
}

public class GiftMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class FinishTaskMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int id;
    public FinishTaskMessage(int id)
    {
        this.id = id;
    }
}

public class RefreshToolMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class RefreshTipUIMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class ShowDetailMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int articleId;
    public ShowDetailMessage(int articleId)
    {
        this.articleId = articleId;
    }
}

public class HideDetailMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int articleId;
    public int pageNum;
    /// <summary>
    /// Unlike ShowDetailMessage, this also carries pageNum, so a subscriber gets both the article
    /// and the page in one message.
    /// </summary>
    public HideDetailMessage(int articleId, int pageNum)
    {
        this.articleId = articleId;
        this.pageNum = pageNum;
    }
}

public class ShowTipLabelMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public int articleBaseId;
    public bool isShow;
    /// <summary>
    /// isShow defaults to true: new ShowTipLabelMessage(5) yields articleBaseId 5 with isShow true,
    /// and only an explicit false sets it to false.
    /// </summary>
    public ShowTipLabelMessage(int articleBaseId, bool isShow = true)
    {
        this.articleBaseId = articleBaseId;
        this.isShow = isShow;
    }
}

public class HideInterfaceMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public string id;
    public HideInterfaceMessage(string id)
    {
        this.id = id;
    }
}

public class ChangeLanguageMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class StartGameButtonMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public StartGameButton info;
    public bool isClick;
    /// <summary>
    /// isClick defaults to false, so new StartGameButtonMessage(button) gives a non-click message;
    /// a caller must pass true to mark it as a click.
    /// </summary>
    public StartGameButtonMessage(StartGameButton info, bool isClick = false)
    {
        this.info = info;
        this.isClick = isClick;
    }
}

public class HideTeachingMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class CurEventMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
    public string curEventId;
    /// <summary>
    /// The id is kept as a string, so comparisons by subscribers are string matches and null is
    /// accepted.
    /// </summary>
    public CurEventMessage(string curEventId)
    {
        this.curEventId = curEventId;
    }
}

public class HideStoryUIMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}

public class FinishTimeBacktraceMessage : TinyMessenger.ITinyMessage
{
    public object Sender { get; private set; }
}
