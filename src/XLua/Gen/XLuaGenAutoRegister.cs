/*
 * Tells XLua's ObjectTranslator which generated code belongs to which of this app's types.
 * InitGenerated stores one lazy register call for each of 22 types and one bridge factory for one
 * interface. Eleven of the types are enums, the same eleven that WrapPusher.cs gives typed
 * pushers. A type missing from this list gets no generated wrap from here, so XLua reaches it by
 * reflection instead.
 */
using System;
using XLua.CSObjectWrap;

namespace XLua
{
    /// <summary>
    /// What XLua's generator writes for this app: each wrap's __Register tied to its type (run when
    /// Lua first uses the type) and the ITableViewDataSource bridge tied to its interface.
    /// </summary>
    public partial class ObjectTranslator
    {
        /// <summary>
        /// C# drops every call to a partial method that has no body, so without this body none of
        /// these registrations would be made.
        /// </summary>
        partial void InitGenerated()
        {
            // Each line only stores the pair, and the wrap class's code does not run inside
            // InitGenerated. A type added to Lua's generated list needs its own line here and a
            // generated wrap class, or this reference fails to compile.
            DelayWrapLoader(typeof(DG.Tweening.AxisConstraint), DGTweeningAxisConstraintWrap.__Register);
            DelayWrapLoader(typeof(GameObjectAudioExtension), GameObjectAudioExtensionWrap.__Register);
            DelayWrapLoader(typeof(GameObjectAudioPlayer), GameObjectAudioPlayerWrap.__Register);
            DelayWrapLoader(typeof(GameObjectExtension), GameObjectExtensionWrap.__Register);
            DelayWrapLoader(typeof(GameObjectNativeExtension), GameObjectNativeExtensionWrap.__Register);
            DelayWrapLoader(typeof(GameObjectNetWorkExtension), GameObjectNetWorkExtensionWrap.__Register);
            DelayWrapLoader(typeof(GameObjectScheduleExtension), GameObjectScheduleExtensionWrap.__Register);
            DelayWrapLoader(typeof(SQLite3.ColType), SQLite3ColTypeWrap.__Register);
            DelayWrapLoader(typeof(SQLite3.ExtendedResult), SQLite3ExtendedResultWrap.__Register);
            DelayWrapLoader(typeof(SQLite3.Result), SQLite3ResultWrap.__Register);
            DelayWrapLoader(typeof(SQLite3.SQLiteOpenFlags), SQLite3SQLiteOpenFlagsWrap.__Register);
            DelayWrapLoader(typeof(UnityEngine.Playables.PlayState), UnityEnginePlayablesPlayStateWrap.__Register);
            DelayWrapLoader(typeof(WebResourceLoader), WebResourceLoaderWrap.__Register);
            DelayWrapLoader(typeof(WebResourceManager), WebResourceManagerWrap.__Register);
            DelayWrapLoader(typeof(WebSpriteHandle), WebSpriteHandleWrap.__Register);
            DelayWrapLoader(typeof(DataPrivacyOptInFlow), DataPrivacyOptInFlowWrap.__Register);
            DelayWrapLoader(typeof(ralviTor.Player.IHVideoPlayerNative), ralviTorPlayerIHVideoPlayerNativeWrap.__Register);
            DelayWrapLoader(typeof(ralviTor.Player.VideoAspectRatio), ralviTorPlayerVideoAspectRatioWrap.__Register);
            DelayWrapLoader(typeof(ralviTor.Player.VideoDecodeType), ralviTorPlayerVideoDecodeTypeWrap.__Register);
            DelayWrapLoader(typeof(ralviTor.Player.VideoLoadState), ralviTorPlayerVideoLoadStateWrap.__Register);
            DelayWrapLoader(typeof(ralviTor.Player.VideoPlaybackFinishReason), ralviTorPlayerVideoPlaybackFinishReasonWrap.__Register);
            DelayWrapLoader(typeof(ralviTor.Player.VideoPlaybackState), ralviTorPlayerVideoPlaybackStateWrap.__Register);

            // The bridge lets a Lua table stand where C# expects an ITableViewDataSource: __Create
            // builds a C# object whose three methods run the table's functions of the same names,
            // so calls such as TableView.ReloadData's GetNumberOfRowsForTableView reach Lua.
            AddInterfaceBridgeCreator(typeof(ITableViewDataSource), ITableViewDataSourceBridge.__Create);
        }
    }
}
