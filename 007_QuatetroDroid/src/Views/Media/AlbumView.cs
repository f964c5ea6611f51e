/*
 * Shows one album's pictures and gives only the album's owner an options menu. OnCreateOptionsMenu
 * adds the items with the AlbumMenu values as their ids, and OnOptionsItemSelected maps those same
 * ids to view model actions.
 */
using Android.App;
using Android.Views;
using Quatetro.ViewModels;

namespace Quatetro.Droid.Views.Media
{
    /// <summary>
    /// The pictures of an album; the owner can add and remove pictures.
    /// </summary>
    [Activity(NoHistory = false)]
    internal class AlbumView : PawMenuBaseView<AlbumViewModel>
    {
        /// <summary>
        /// The values run 1 to 5 and serve as menu item ids. Adding and dispatching both use them,
        /// so an entry must change in both methods.
        /// </summary>
        private enum AlbumMenu
        {
            AddPictures = 1,
            DeletePictures,
            SetMainPicture,
            EditAlbum,
            DeleteAlbum
        }

        public AlbumView() : base(Resource.Layout.album_view)
        {
        }

        /// <summary>
        /// Only the owner's album has the edit menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Returning false keeps the menu hidden. This also happens while no view model is set.
            if (ViewModel == null || !ViewModel.IsOwnAlbum)
                return false;

            menu.Add(0, (int)AlbumMenu.AddPictures, 0, new Java.Lang.String(GetText("menu_add_pictures")));
            menu.Add(0, (int)AlbumMenu.DeletePictures, 0, new Java.Lang.String(GetText("menu_delete_pictures")));
            menu.Add(0, (int)AlbumMenu.SetMainPicture, 0, new Java.Lang.String(GetText("menu_set_main_picture")));
            menu.Add(0, (int)AlbumMenu.EditAlbum, 0, new Java.Lang.String(GetText("menu_edit_album")));
            menu.Add(0, (int)AlbumMenu.DeleteAlbum, 0, new Java.Lang.String(GetText("menu_delete_album")));
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Each listed id starts one view model action and returns true to mark the item
            // handled.
            switch (item.ItemId)
            {
                case (int)AlbumMenu.AddPictures:
                    ViewModel.AddPictures();
                    return true;
                case (int)AlbumMenu.DeletePictures:
                    ViewModel.SelectPicturesBeforeDeleting();
                    return true;
                case (int)AlbumMenu.SetMainPicture:
                    ViewModel.SelectPictureBeforeSetMainPicture();
                    return true;
                case (int)AlbumMenu.EditAlbum:
                    ViewModel.EditAlbumData();
                    return true;
                case (int)AlbumMenu.DeleteAlbum:
                    ViewModel.ShowDialogBeforeDeletingAlbum();
                    return true;
            }

            // Ids not listed here go to the base class.
            return base.OnOptionsItemSelected(item);
        }
    }
}
