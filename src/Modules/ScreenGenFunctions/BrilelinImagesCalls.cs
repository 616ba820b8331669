/*
 * Moves images between the app's local storage and a remote image store reached through the shared
 * server object BrilelinGlobals.g_BrilelinServerCall. Each transfer fills a BrilelinImageMoveCall
 * with a key, dbNum, a mode string and a Base64 payload, assigns it to BrilelinImageMoveCallp,
 * awaits GetDaldeNexImageMoveCall, then reads the reply from BrilelinImageMoveCallReturnp.
 * Downloads decode the reply, write it to "<key>.png" under one of the g_imageplace directories
 * and point the control at that file. Uploads read files or byte arrays, encode them and, in the
 * batch and "New" paths, register the keys through a BrilelinImagePostCall. Request and reply
 * share global slots, so each call here is awaited and its reply read before the next request is
 * built; queued batch uploads persist in BrilelinGlobals.g_ImageArrayNotAzure between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Forms;
using XamStorage;

namespace ValroNia.Modules.ScreenGenFunctions
{
    /// <summary>
    /// Holds no state of its own; everything shared between calls lives in BrilelinGlobals, so
    /// these methods depend on its directories, dbNum, user and app ids and the server object being
    /// set up before use.
    /// </summary>
    public static class BrilelinImagesCalls
    {
        // GALLERY FUNCTIONS

        // single image from thumbnail to fullscreen load from azure
        public static async Task BrilelinAzuretoImageButtonThumbtoFullLoad(object p_editor, object p_control)
        {
            string p_filename = "";
            string p_fullFileName = "";
            string tmpBlobID = "";
            byte[] blobBytes = null;
            //------------------------------
            // this will get the blobid (azure key)
            // could be an image button .. or and image control
            if (p_editor.GetType().ToString().EndsWith("ButtonEditor"))
            {
                // The editor's runtime type name decides how p_control is cast: an editor whose
                // type name ends in "ButtonEditor" must carry a BrilelinImageButton, any other
                // editor a BrilelinImage, and the wrong pairing throws InvalidCastException.
                tmpBlobID = ((BrilelinImageButton)p_control).BrilelinBlobID;
            }
            else
            {
                tmpBlobID = ((BrilelinImage)p_control).BrilelinBlobID;
            }
            //---------------------------------

            p_filename = tmpBlobID + ".png";

            //------------------- open file or get file from azure
            // windows -  If the image is in the view mode - it is read-only=put it into its own folder as a temp then we can delete that folder 
            if (p_editor.GetType().ToString().EndsWith("ButtonEditor") && ((BrilelinImageButton)p_control).BrilelinEditorReadOnly)
            {
                // Only the button branch checks BrilelinEditorReadOnly, so a read-only button
                // caches under g_imageplace_fullview_dir while a plain BrilelinImage always uses
                // g_imageplace_full_dir; key "abc" becomes g_imageplace_fullview_dir + "abc.png"
                // in the read-only button case.
                p_fullFileName = BrilelinGlobals.g_imageplace_fullview_dir + tmpBlobID + ".png";
            }
            else
            {
                p_fullFileName = BrilelinGlobals.g_imageplace_full_dir + tmpBlobID + ".png";
            }

            // The directory prefixes are part of p_fullFileName, so the existence check, read and
            // create below resolve the whole relative path against the app's local storage root.
            var folder = FileSystem.Current.LocalStorage;

            ImageSource tmp_image;

            // for windows - 
            if (await folder.CheckExistsAsync(p_fullFileName) == ExistenceCheckResult.FileExists)
            {
                IFile file;
                // Cache hit: the full image comes from the local file and no server call is made
                // for this key.
                file = await folder.GetFileAsync(p_fullFileName);
                using (Stream stream = await file.OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                {
                    // The buffer is sized from the stream length so the whole file is taken into
                    // memory before the stream is closed by the using block.
                    long length = stream.Length;
                    blobBytes = new byte[length];
                    stream.Read(blobBytes, 0, (int)length);
                }
            }
            else // file does not exist - just call azure cloud
            {
                // Cache miss: the full image is requested with mode "GETFULL", and the key is read
                // from the control again with the same cast rule as above.
                BrilelinImageMoveCall tmp_CallImage = new BrilelinImageMoveCall();
                if (p_editor.GetType().ToString().EndsWith("ButtonEditor"))
                {
                    tmp_CallImage.azurekey = ((BrilelinImageButton)p_control).BrilelinBlobID;
                }
                else
                {
                    tmp_CallImage.azurekey = ((BrilelinImage)p_control).BrilelinBlobID;
                }

                tmp_CallImage.Base64Image = "";
                tmp_CallImage.dbNum = BrilelinGlobals.dbNum;
                tmp_CallImage.mode = "GETFULL";
                tmp_CallImage.status = "";

                // The request goes in through one shared property and the reply comes back through
                // another after the await; a second call started in between would overwrite both
                // slots, which is why the reply is read immediately.
                BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_CallImage;
                await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
                tmp_CallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;
                // Decoding happens before the status check, so the returned Base64 text is decoded
                // whether or not the status is "ERROR".
                blobBytes = System.Convert.FromBase64String(tmp_CallImage.Base64Image);

                // put in file - xam - only if the image was there
                if (tmp_CallImage.status != "ERROR")
                {
                    // Only a non-"ERROR" reply is written; ReplaceExisting overwrites any older
                    // file of the same name, so the next request for this key takes the cache
                    // branch instead of calling the server.
                    var file = await folder.CreateFileAsync(p_fullFileName, CreationCollisionOption.ReplaceExisting);
                    using (Stream stream = await file.OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                    {
                        stream.Write(blobBytes, 0, blobBytes.Length);
                    }
                }
            }
            // set the graphic
            tmp_image = ImageSource.FromStream(
              () =>
              {
                  // The factory returns a fresh MemoryStream over the same array each time the
                  // source is opened, so the image can be decoded again later without rereading
                  // the file.
                  return new MemoryStream(blobBytes);
              });


            // draw image  
            // ios and android need to redraw the picture differently than the code processing - diff datatypes so will create a copy
            if (p_editor.GetType().ToString().EndsWith("ButtonEditor"))
            {
                // For a button the path, file name and thumbnail flag are set and the editor is
                // told through ImageFilled; unlike the BrilelinImage branch, no native image
                // Source is assigned here.
                if (((BrilelinImageButton)p_control).BrilelinEditorReadOnly)
                {
                    ((BrilelinImageButton)p_control).BrilelinImgPath = BrilelinGlobals.g_imageplace_fullview_dir;   // for windows
                }
                else
                {
                    ((BrilelinImageButton)p_control).BrilelinImgPath = BrilelinGlobals.g_imageplace_full_dir;   // for others
                }
                ((BrilelinImageButton)p_control).BrilelinImgFileName = p_filename;
                ((BrilelinImageButton)p_control).BrilelinThumbnail = blobBytes.Length == 0;   // no full image came - the next load fetches it again
                ((BrilelinImageButtonEditor)p_editor).ImageFilled();
            }
            else
            {
                ((BrilelinImage)p_control).BrilelinNativeImageControl.Source = tmp_image;
                ((BrilelinImage)p_control).BrilelinImgPath = BrilelinGlobals.g_imageplace_full_dir;
                ((BrilelinImage)p_control).BrilelinImgFileName = p_filename;
                ((BrilelinImage)p_control).BrilelinThumbnail = blobBytes.Length == 0;
                ((BrilelinImageEditor)p_editor).ImageFilled();
            }

        }

        // this is on the pageload-  loads only images(not the gallary) get the image from azure 
        public static async Task BrilelinAzuretoImagePageLoad(StackLayout p_div)
        {
            //---------------------------
            // this will look at the g_pagecontrols - and find the controls with azure keys to load 
            //---------------------------
            List<BrilelinPageControlArray> tmp_image_list = new List<BrilelinPageControlArray>();
            // Collects image and gallery-box controls from g_pageControls, then requests a
            // thumbnail for each one that has a blob key, caches it under g_imageplace_dir and
            // fills the control.
            string pBrilelinControlName = "";
            string p_filename = "";
            bool ImageDone = false;
            byte[] blobBytes = null;
            // Set only when the current entry is a gallery box, and reused later in the same
            // iteration to call BrilelinImageFilled on that gallery.
            BrilelinImageBoxGallary p_tmpgallary = null;


            // build the load list----------------
            foreach (BrilelinPageControlArray tmp_Page in BrilelinGlobals.g_pageControls)
            {
                // Control kinds are matched by the name string BrilelinGetControlName returns;
                // only "EISIMAGE" and "EISIMAGEBOXGALLARY" entries are collected and every other
                // page control is ignored.
                pBrilelinControlName = BrilelinScreenDataCalls.BrilelinGetControlName(tmp_Page.pObject);
                switch (pBrilelinControlName)
                {
                    case "EISIMAGE":
                    case "EISIMAGEBOXGALLARY":
                        tmp_image_list.Add(tmp_Page);
                        break;
                }
            }

            // A page with no image controls returns here before any server traffic.
            if (tmp_image_list.Count == 0) { return; }

            // loop images
            foreach (BrilelinPageControlArray tmp_Obj in tmp_image_list)
            {
                // Reset for every control so one failure does not carry its flag into the next
                // iteration.
                ImageDone = false;
                // initiaite image-----
                BrilelinImage tmp_image = new BrilelinImage();

                // The name is looked up again for each collected entry; the placeholder
                // BrilelinImage made above is kept only if neither case matches, which the first
                // loop already rules out.
                pBrilelinControlName = BrilelinScreenDataCalls.BrilelinGetControlName(tmp_Obj.pObject);
                switch (pBrilelinControlName)
                {
                    case "EISIMAGE":
                        tmp_image = (BrilelinImage)tmp_Obj.pObject;
                        break;

                    case "EISIMAGEBOXGALLARY":
                        p_tmpgallary = (BrilelinImageBoxGallary)tmp_Obj.pObject;
                        // For a gallery box only its button's thumbnail image is loaded here, not
                        // the images inside the gallery.
                        tmp_image = p_tmpgallary.BrilelinImageInButton;   // thumbnail
                        break;
                }

                // An empty BrilelinBlobID means no stored image, so the control is left exactly as
                // it was.
                if (tmp_image.BrilelinBlobID != "")
                {
                    // get the image from azure
                    BrilelinImageMoveCall tmp_Call = new BrilelinImageMoveCall();
                    tmp_Call.azurekey = tmp_image.BrilelinBlobID;
                    tmp_Call.Base64Image = "";
                    tmp_Call.dbNum = BrilelinGlobals.dbNum;
                    // Page load asks for "GETTHUMB"; the reply's thumbnail flag is copied onto the
                    // control below.
                    tmp_Call.mode = "GETTHUMB";
                    tmp_Call.status = "";

                    // get the bytes------------------------------
                    BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_Call;
                    await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
                    tmp_Call = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;
                    // This decode sits before the try block, so an exception raised while decoding
                    // is not handled by its catch.
                    blobBytes = System.Convert.FromBase64String(tmp_Call.Base64Image);
                    //---------------------------------------------

                    try
                    {
                        p_filename = tmp_image.BrilelinBlobID + ".png";
                        // Thumbnails are cached in g_imageplace_dir, the same folder the gallery
                        // loader uses, so key "abc" is stored as g_imageplace_dir + "abc.png".
                        string pfullFileName = BrilelinGlobals.g_imageplace_dir + p_filename;

                        // thumb or not
                        tmp_image.BrilelinThumbnail = tmp_Call.thumbnail;

                        // if the image does not exist in azure - mark as error
                        if (tmp_Call.status == "ERROR")
                        {
                            // An "ERROR" reply marks the control Error and leaves ImageDone false,
                            // so no file is written and the control keeps its previous Source.
                            tmp_image.BrilelinImageStateMode = BrilelinImageState.Error;
                            ImageDone = false;
                        }
                        else
                        {
                            ImageDone = true;
                        }

                        // write into image place - only if file was there
                        if (ImageDone)
                        {
                            //----------------
                            // xamarin

                            //write bytes into file
                            using (Stream stream =
                              await (await (FileSystem.Current.LocalStorage.CreateFileAsync(pfullFileName,
                               CreationCollisionOption.ReplaceExisting))).OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                            {
                                // ReplaceExisting overwrites an earlier cached copy of the same
                                // key with the new bytes.
                                stream.Write(blobBytes, 0, blobBytes.Length);
                            }

                            var tmp_image_source = ImageSource.FromStream(
                                () =>
                                {
                                    return new MemoryStream(blobBytes);
                                });

                            // Source, path, file name and Filled state are set together so the
                            // control's stored path always matches the file just written.
                            tmp_image.BrilelinNativeImageControl.Source = tmp_image_source;
                            tmp_image.BrilelinImgPath = BrilelinGlobals.g_imageplace_dir;
                            tmp_image.BrilelinImgFileName = p_filename;
                            tmp_image.BrilelinImageStateMode = BrilelinImageState.Filled;
                            if (BrilelinScreenDataCalls.BrilelinGetControlName(tmp_Obj.pObject) == "EISIMAGEBOXGALLARY")
                            {
                                // A gallery box is told its thumbnail is filled only after the
                                // file and the image source are in place.
                                p_tmpgallary.BrilelinImageFilled();
                            }
                        }



                    }
                    catch
                    {
                        // Any exception while writing the file or filling the control marks it
                        // Error, and the loop carries on with the next control.
                        tmp_image.BrilelinImageStateMode = BrilelinImageState.Error;
                    }

                }// it  had an azure key 
            } // each image loading attemptexit      
        }

        // image already loaded from the phone - sending to azure
        public static async Task BRILELINImageToAzure(object p_sendingobj, string p_mode, List<BrilelinImage> p_image_list)
        {
            // Queues every changed image for upload, sends each queued file with mode "SAVE",
            // registers the ones that succeeded and removes those the server confirms; anything
            // unconfirmed stays queued for the next call.
            BrilelinStackLayout _contentdiv;
            // A fresh spinner is the fallback for "IMAGE" mode; "IMAGEGALLERY" replaces it with
            // the gallery page's own spinner window.
            BrilelinSpinner pBrilelinSpinnerWindow = new BrilelinSpinner();

            // p_mode picks both the source of controls and the spinner; for any mode other than
            // the two below pCount stays 0, so no controls are scanned and only items already in
            // g_ImageArrayNotAzure are sent.
            switch (p_mode)
            {
                case "IMAGE":
                    _contentdiv = (BrilelinStackLayout)p_sendingobj;
                    break;
                case "IMAGEGALLERY":
                    BrilelinImageGallaryPage p_tmpobj = (BrilelinImageGallaryPage)p_sendingobj;
                    // The cast throws if the gallery page's background element is not a
                    // BrilelinStackLayout.
                    _contentdiv = (BrilelinStackLayout)p_tmpobj._backgrounddiv;
                    pBrilelinSpinnerWindow = p_tmpobj._BrilelinSpinnerWindow;
                    break;
            }

            //---------------------------------

            BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Sending Files", "Image Upload", pBrilelinSpinnerWindow);
            string tmp_textvalue = "";
            // j_x is reused: first as the scan index over controls, then as the index of the
            // upload loop.
            int j_total = 0;
            int j_x = 0;

            // load all azurekeys (new) into in 
            int pCount = 0;
            switch (p_mode)
            {
                case "IMAGE":
                    // In "IMAGE" mode p_image_list is never read, so callers may pass null for it.
                    pCount = BrilelinGlobals.g_pageControls.Count;
                    break;
                case "IMAGEGALLERY":
                    pCount = p_image_list.Count;
                    break;
            }

            object tmp_obj = new object();
            for (j_x = 0; j_x < pCount; j_x++)
            {
                switch (p_mode)
                {
                    case "IMAGE":
                        tmp_obj = BrilelinGlobals.g_pageControls[j_x].pObject;
                        break;
                    case "IMAGEGALLERY":
                        tmp_obj = p_image_list[j_x];
                        break;
                }

                // Only controls named "EISIMAGE" are queued; gallery boxes in g_pageControls are
                // skipped here.
                if (BrilelinScreenDataCalls.BrilelinGetControlName(tmp_obj) == "EISIMAGE")
                {
                    BrilelinImage tmp_image = (BrilelinImage)tmp_obj;

                    // Only a null key is skipped; an empty key still goes through the save check.
                    if (tmp_image.BrilelinBlobID != null)
                    {
                        // Only images flagged BrilelinNeedtoSave are queued, and the flag is
                        // cleared below so the same change is not queued again on the next call.
                        if (tmp_image.BrilelinNeedtoSave)
                        {
                            // Duplicate guard: an item already queued under the same key, for
                            // example one left over from an earlier call that was not confirmed,
                            // is not added twice, but the control's save flag is still cleared.
                            int exist = BrilelinGlobals.g_ImageArrayNotAzure.FindIndex(x => x.azurekey == tmp_image.BrilelinBlobID);
                            if (exist == -1) // first time find of not sent azure key
                            {
                                // The queue item copies the record key, table, field, the old key
                                // to replace, the local folder and file, and the grouping data, so
                                // the later steps never need the control itself.
                                EISAPIWebFENRINORImageQueryItem tmp_item = new EISAPIWebFENRINORImageQueryItem();
                                tmp_item.azurekey = tmp_image.BrilelinBlobID;
                                tmp_item.recordkey = tmp_image.DaldeNexID;
                                tmp_item.tablename = tmp_image.BrilelinTable;
                                tmp_item.fieldname = tmp_image.BrilelinFieldName;
                                tmp_item.oldazurekey = tmp_image.BrilelinRemoveBlobID;
                                // Both flags start false; uploaded is set per item in the send
                                // loop and decides which items are registered.
                                tmp_item.uploaded = false;
                                tmp_item.dbsaved = false;
                                tmp_item.localdir = tmp_image.BrilelinImgPath;
                                tmp_item.localfile = tmp_image.BrilelinImgFileName;
                                tmp_item.defaultimg = tmp_image.BrilelinDefault;
                                tmp_item.groupid = tmp_image.BrilelinGroupID;
                                tmp_item.jobid = tmp_image.BrilelinJobID;
                                tmp_item.subcategory = tmp_image.BrilelinSubCategory;

                                BrilelinGlobals.g_ImageArrayNotAzure.Add(tmp_item);
                            }

                            // Cleared for both new and already-queued keys, since either way the
                            // change is now in g_ImageArrayNotAzure.
                            tmp_image.BrilelinNeedtoSave = false;
                        }// was changed to save
                    }// blob is there
                }


            } // each image

            // done getting the not uploaded images------------
            if (BrilelinGlobals.g_ImageArrayNotAzure.Count == 0)
            {
                // Nothing queued: the spinner is turned off and the method returns without any
                // server call.
                BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Sending Files", "Image Upload", pBrilelinSpinnerWindow);
                return;
            }

            // send each .. then pass the whole thing to post process
            BrilelinScreenGenStruct.BrilelinSpinMode("UPDATE", "Sending Files ..", "Image Upload", pBrilelinSpinnerWindow);
            // The total is fixed before sending, so the progress text reads e.g. "Sending Files 2
            // of 5" when j_x is 1 and five items are queued.
            j_total = BrilelinGlobals.g_ImageArrayNotAzure.Count;
            j_x = 0;
            while (j_x < j_total)
            {
                tmp_textvalue = "Sending Files " + (j_x + 1).ToString() + " of " + j_total.ToString();
                BrilelinScreenGenStruct.BrilelinSpinMode("UPDATE", tmp_textvalue, "Image Upload", pBrilelinSpinnerWindow);

                // fill in for call------------------
                BrilelinImageMoveCall tmp_CallImage = new BrilelinImageMoveCall();
                // Each upload uses mode "SAVE" with the queued item's key; the bytes are filled in
                // from the local file below.
                tmp_CallImage.azurekey = BrilelinGlobals.g_ImageArrayNotAzure[j_x].azurekey;
                tmp_CallImage.Base64Image = "";
                tmp_CallImage.dbNum = BrilelinGlobals.dbNum;
                tmp_CallImage.mode = "SAVE";
                tmp_CallImage.status = "";
                //----------------------------------------------------

                byte[] input = null;

                // use open file rather than File.Readxxx because of readonly flags being set.
                using Stream stream = await (await (await FileSystem.Current.GetFolderFromPathAsync(BrilelinGlobals.g_ImageArrayNotAzure[j_x].localdir)).
                       GetFileAsync(BrilelinGlobals.g_ImageArrayNotAzure[j_x].localfile)).
                       OpenAsync(XamStorage.FileAccess.Read);
                // The file is opened by the queued folder path and file name and copied whole into
                // memory; this happens before the try block, so only the encode and send steps are
                // covered by its catch.
                var memoryStream = new MemoryStream();
                stream.CopyTo(memoryStream);
                input = memoryStream.ToArray();

                // send image
                try
                {
                    tmp_CallImage.Base64Image = Convert.ToBase64String(input, 0, input.Length, Base64FormattingOptions.None);
                    BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_CallImage;
                    await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
                    tmp_CallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;
                    // An item counts as uploaded only when the reply status is neither "ERROR" nor
                    // "BAD"; an exception in the catch below also leaves it false.
                    BrilelinGlobals.g_ImageArrayNotAzure[j_x].uploaded = tmp_CallImage.status != "ERROR" && tmp_CallImage.status != "BAD";
                }
                catch
                {
                    BrilelinGlobals.g_ImageArrayNotAzure[j_x].uploaded = false;
                }

                j_x += 1;
            }
            // 
            //------------------------------------------
            // send what was updated to azure to save the azurekeys in the database
            for (int j_counter = 0; j_counter < BrilelinGlobals.g_ImageArrayNotAzure.Count; j_counter++)
            {
                // The base64 field is cleared on every queued item before the list is used for
                // registration, so no payload held in that field travels with the post.
                BrilelinGlobals.g_ImageArrayNotAzure[j_counter].base64 = "";
            }

            BrilelinImagePostCall tmp_call = new BrilelinImagePostCall();
            tmp_call.db_num = BrilelinGlobals.dbNum;
            tmp_call.callnumber = "1";
            // Only uploaded items are registered; failed ones stay in the queue with uploaded
            // false.
            tmp_call.images = BrilelinGlobals.g_ImageArrayNotAzure.FindAll(x => x.uploaded);
            tmp_call.userid = BrilelinGlobals.g_userID;

            //---------------------
            BrilelinGlobals.g_BrilelinServerCall.BrilelinImagePostCallp = tmp_call;
            // The post call follows the same shared-slot pattern as the image calls: request in
            // BrilelinImagePostCallp, reply read from BrilelinImagePostCallReturn after the await.
            await BrilelinGlobals.g_BrilelinServerCall.GetBrilelinImagePostCall();
            tmp_call = BrilelinGlobals.g_BrilelinServerCall.BrilelinImagePostCallReturn;
            //---------------------
            if (tmp_call.status != "INTERNET DOWN")
            {
                // Unless the status is "INTERNET DOWN", the first column of each returned row is
                // taken as a key and every queued item with that key is flagged for removal; with
                // rows "a" and "b" and a queue of a, b, c, only c remains.
                foreach (DataRow j_row in tmp_call.dataSet.Tables[0].Rows)
                {
                    string j_azurekey = ((DataRow)j_row).ItemArray[0].ToString();
                    foreach (EISAPIWebFENRINORImageQueryItem j_object in BrilelinGlobals.g_ImageArrayNotAzure)
                    {
                        if (j_object.azurekey == j_azurekey)
                        {
                            j_object.delete = true;
                        }
                    }
                }

                // delete all processed
                BrilelinGlobals.g_ImageArrayNotAzure.RemoveAll(BrilelinRemoveAllDeleted);
            }
            //-------------------------------------
            BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Updating Records ...", "Image Upload", pBrilelinSpinnerWindow);
        }

        /// <summary>
        /// Predicate for RemoveAll: returns the item's delete flag, so exactly the items confirmed
        /// above are dropped from the queue.
        /// </summary>
        private static bool BrilelinRemoveAllDeleted(EISAPIWebFENRINORImageQueryItem s)
        {
            if (s.delete)
            {
                return true;
            }
            return false;
        }

        // LOAD THE DOWNLOAD GALLARY UPON ADD
        public static async Task<string> BRILELINLoadGallaryFromAzure(object p_sendingobj, object p_viewobj = null, string p_tablename = "", string p_subcat = "")
        {
            // Starts at 999 but both branches below assign pLoadMode before it is used.
            int pLoadMode = 999;
            BrilelinSpinner pBrilelinSpinnerWindow = new BrilelinSpinner();

            bool IsBrilelinScreenMainGrid = false;
            // p_sendingobj must be a BrilelinImageBoxGallary; p_viewobj is optional and casting
            // null gives null, which selects the gallery's own spinner below.
            BrilelinImageBoxGallary p_sendingGallaryPage = (BrilelinImageBoxGallary)p_sendingobj;
            BrilelinImageGallaryPage p_otherview = (BrilelinImageGallaryPage)p_viewobj;
            if (p_otherview != null)
            {
                // A supplied gallery page supplies the spinner window; otherwise the gallery box's
                // own spinner is used.
                pBrilelinSpinnerWindow = p_otherview._BrilelinSpinnerWindow;
            }
            else
            {
                pBrilelinSpinnerWindow = p_sendingGallaryPage.BrilelinSpinner;
            }

            string p_groupid = "";
            BrilelinGrid p_grid = p_sendingGallaryPage.BrilelinMainGrid;
            // The main grid's runtime type name decides whether start and end progress go through
            // that grid's SpinMode or through the shared BrilelinSpinMode.
            if (p_sendingGallaryPage.BrilelinMainGrid.GetType().ToString().EndsWith("BrilelinScreenMainGrid"))
            {
                IsBrilelinScreenMainGrid = true;
            }

            p_groupid = p_sendingGallaryPage.BrilelinGroupID;
            string p_subcategory = p_sendingGallaryPage.BrilelinSubCategory;

            // Without a group id the method returns "NONE" before starting any spinner or server
            // call.
            if (p_groupid == "") { return "NONE"; }  // no group id set - get out.

            if (IsBrilelinScreenMainGrid)
            {
                ((BrilelinScreenMainGrid)p_grid).SpinMode("ON", "Getting Image Records", "Image Downloads");
            }
            else
            {
                BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Getting Image Records", "Image Downloads", pBrilelinSpinnerWindow);
            }

            DaldeNexCall tmp_Datacall = new DaldeNexCall();

            // gather the images
            List<string> pValues = new List<string>();
            // Two query shapes: by job, mode 998 gets the gallery's BrilelinBlobID, p_tablename
            // and p_subcat; otherwise the GetImages stored procedure gets the group id alone.
            if (p_sendingGallaryPage.BrilelinViewGallerybyJob == true)
            {
                pLoadMode = 998;
                pValues.Add(p_sendingGallaryPage.BrilelinBlobID);
                pValues.Add(p_tablename);
                pValues.Add(p_subcat);
            }
            else
            {
                pLoadMode = (int)Enums.StoredProcedure.GetImages;
                pValues.Add(p_groupid);
            }

            // The query result is not returned by the call; it is read afterwards from
            // BrilelinReturnDataCall on the shared server object.
            await BrilelinDFunctions.BrilelinGetDataProc(pLoadMode, pValues);
            tmp_Datacall = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;

            // No rows: the spinner started above is turned off through the same route and "NONE"
            // is returned, leaving BrilelinDownLoadImages untouched.
            if (tmp_Datacall.IsthereData == false)
            {
                if (IsBrilelinScreenMainGrid)
                {
                    ((BrilelinScreenMainGrid)p_grid).SpinMode("OFF", "Getting Image Records", "Image Downloads");
                }
                else
                {
                    BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Getting Image Records", "Image Downloads", pBrilelinSpinnerWindow);
                }
                return "NONE";
            }

            DataTable table = tmp_Datacall.dataSet.Tables[0];

            // save each rown in downnload array -then loading process starts
            p_sendingGallaryPage.BrilelinDownLoadImages.Clear();
            // Column positions used: 0 to DaldeNexID, 1 to the blob key, 3 to table, 4 to field
            // name, 5 to group id and 7 to job id; columns 2 and 6 are not read.
            foreach (DataRow row in table.Rows)
            {
                BrilelinImage tmp_image = new BrilelinImage();
                tmp_image.BrilelinBlobID = row.ItemArray[1].ToString();
                tmp_image.DaldeNexID = row.ItemArray[0].ToString();
                tmp_image.BrilelinFieldName = row.ItemArray[4].ToString();
                tmp_image.BrilelinGroupID = row.ItemArray[5].ToString();
                tmp_image.BrilelinJobID = row.ItemArray[7].ToString();
                // The file name starts as the bare key and becomes key + ".png" only when its
                // download succeeds below.
                tmp_image.BrilelinImgFileName = row.ItemArray[1].ToString();
                tmp_image.BrilelinImgPath = BrilelinGlobals.g_imageplace_dir;
                tmp_image.BrilelinTable = row.ItemArray[3].ToString();

                p_sendingGallaryPage.BrilelinDownLoadImages.Add(tmp_image);
            }

            // download bytes from azure
            bool OkForAzure = false;
            string p_filename = "";
            string pfullFileName = "";
            byte[] blobBytes = null;
            // Downloads run one at a time in list order; at x = 2 of ten rows the spinner reads
            // "Getting Image Record 3 of 10".
            for (int x = 0; x < p_sendingGallaryPage.BrilelinDownLoadImages.Count; x++)
            {
                BrilelinImage tmp_image = p_sendingGallaryPage.BrilelinDownLoadImages[x];
                // Per-image progress always uses BrilelinSpinMode with the chosen spinner window,
                // even when the start and end messages go through the main grid's SpinMode.
                BrilelinScreenGenStruct.BrilelinSpinMode("ON", string.Format("Getting Image Record {0} of {1}", x + 1, p_sendingGallaryPage.BrilelinDownLoadImages.Count), "Image Downloads", pBrilelinSpinnerWindow);

                OkForAzure = false;
                // Rows with an empty key are skipped and keep their default state.
                if (tmp_image.BrilelinBlobID != "")
                {

                    try
                    {
                        BrilelinImageMoveCall tmp_Call = new BrilelinImageMoveCall();
                        tmp_Call.azurekey = tmp_image.BrilelinBlobID;
                        tmp_Call.Base64Image = "";
                        tmp_Call.dbNum = BrilelinGlobals.dbNum;
                        tmp_Call.mode = "GETTHUMB";
                        tmp_Call.status = "";

                        // get the bytes------------------------------
                        BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_Call;
                        await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
                        tmp_Call = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;
                        // Here decoding sits inside the try, so a bad reply marks the image Error
                        // rather than ending the method.
                        blobBytes = System.Convert.FromBase64String(tmp_Call.Base64Image);
                        //---------------------------------------------                       

                        if (tmp_Call.status == "ERROR")
                        {
                            tmp_image.BrilelinImageStateMode = BrilelinImageState.Error;
                            OkForAzure = false;
                        }
                        else
                        {
                            OkForAzure = true;
                        }

                        // The thumbnail flag is copied from the reply before the status is acted
                        // on, so it is set even on an "ERROR" reply.
                        tmp_image.BrilelinThumbnail = tmp_Call.thumbnail; // assume because this is saved

                        p_filename = tmp_image.BrilelinBlobID + ".png";
                        pfullFileName = BrilelinGlobals.g_imageplace_dir + p_filename;

                        if (OkForAzure)
                        {
                            //----------------
                            // xamarin

                            //write bytes into file
                            using (Stream stream =
                              await (await (FileSystem.Current.LocalStorage.CreateFileAsync(pfullFileName,
                               CreationCollisionOption.ReplaceExisting))).OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                            {
                                stream.Write(blobBytes, 0, blobBytes.Length);
                            }

                            var tmp_image_source = ImageSource.FromStream(
                                () =>
                                {
                                    return new MemoryStream(blobBytes);
                                });

                            // Source, path, file name and Filled state are set only after the file
                            // write succeeds, matching the page-load method.
                            tmp_image.BrilelinNativeImageControl.Source = tmp_image_source;
                            tmp_image.BrilelinImgPath = BrilelinGlobals.g_imageplace_dir;
                            tmp_image.BrilelinImgFileName = p_filename;
                            tmp_image.BrilelinImageStateMode = BrilelinImageState.Filled;
                        }


                    }
                    catch
                    {
                        // A failure on one image marks only that image Error; the loop moves on to
                        // the next row.
                        tmp_image.BrilelinImageStateMode = BrilelinImageState.Error;
                    }

                }//  end the azure process
            }// for loop go through downloads-each loop iteration 

            // ending         
            if (IsBrilelinScreenMainGrid)
            {
                ((BrilelinScreenMainGrid)p_grid).SpinMode("OFF", "Getting Image Records", "Image Downloads");
            }
            else
            {
                BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Getting Image Records", "Image Downloads", pBrilelinSpinnerWindow);
            }

            // "IMAGES" means rows were found, not that every download worked; each image's outcome
            // is in its BrilelinImageStateMode.
            return "IMAGES";
        }


        // ==================================

        // FORM ORIENTED
        public static async Task<string> GetHomeDefaultImage(List<string> p_azurekeys)
        {
            string tmp_fname = "";
            string pfullFileName = "";
            bool OkForAzure = false;
            byte[] blobBytes;
            // Each key is fetched as a thumbnail and cached as key + ".png" in g_imageplace_dir;
            // no control is updated, only the files are written. An empty list returns straight
            // away.
            foreach (string p_key in p_azurekeys)
            {
                BrilelinImageMoveCall tmp_Call = new BrilelinImageMoveCall();
                tmp_Call.azurekey = p_key;
                tmp_Call.Base64Image = "";
                tmp_Call.dbNum = BrilelinGlobals.dbNum;
                tmp_Call.mode = "GETTHUMB";
                tmp_Call.status = "";
                try
                {
                    BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_Call;
                    await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
                    tmp_Call = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;
                    // Decoding happens before the status is checked, inside the try, so a bad
                    // reply for one key is swallowed and the next key is tried.
                    blobBytes = System.Convert.FromBase64String(tmp_Call.Base64Image);
                    tmp_fname = p_key + ".png";
                    pfullFileName = BrilelinGlobals.g_imageplace_dir + tmp_fname;


                    // Only non-"ERROR" replies are written to the cache folder.
                    if (tmp_Call.status == "ERROR")
                    {
                        OkForAzure = false;
                    }
                    else
                    {
                        OkForAzure = true;
                    }

                    if (OkForAzure)
                    {

                        // xamarin
                        //write bytes into file
                        using (Stream stream = await (await (FileSystem.Current.LocalStorage.CreateFileAsync(pfullFileName,
                           CreationCollisionOption.ReplaceExisting))).OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                        {
                            stream.Write(blobBytes, 0, blobBytes.Length);
                        }
                    }

                }
                catch { }
            }  // each image in default list

            // "Processed" is returned whatever happened to the individual keys, since every error
            // is swallowed per key.
            return "Processed";
        }

        // save this file image to azure
        public static async Task<Boolean> BrilelinSingleImageToAzure(byte[] p_bytes, string pAzureKey)
        {
            // Sends p_bytes under pAzureKey with mode "SAVE" and nothing else; no local file is
            // written and nothing is registered.
            BrilelinImageMoveCall tmp_CallImage = new BrilelinImageMoveCall();
            tmp_CallImage.azurekey = pAzureKey;
            // The whole array is encoded up front, so a null p_bytes throws before any server call
            // is made.
            tmp_CallImage.Base64Image = System.Convert.ToBase64String(p_bytes, 0,
                                   p_bytes.Length, Base64FormattingOptions.None);
            tmp_CallImage.dbNum = BrilelinGlobals.dbNum;
            tmp_CallImage.mode = "SAVE";
            tmp_CallImage.status = "";
            //----------------------------------------------------

            // send image
            BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_CallImage;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
            tmp_CallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;

            // Any reply status other than "ERROR", including an empty status, counts as success.
            if (tmp_CallImage.status != "ERROR")
            {
                return true;
            }
            return false;
        }

        // single image load to button
        public static async Task<bool> BrilelinSingleLoadtoButton(BrilelinButton p_button, string pAzureKey)
        {

            byte[] blobBytes = null;

            // Requests a "GETTHUMB" for pAzureKey and shows it on the button; the server call
            // itself is outside the try, so a failing call propagates to the caller.
            BrilelinImageMoveCall pCallImage = new BrilelinImageMoveCall();
            pCallImage.azurekey = pAzureKey;
            pCallImage.Base64Image = ""; ;
            pCallImage.dbNum = BrilelinGlobals.dbNum;
            pCallImage.mode = "GETTHUMB";
            pCallImage.status = "";

            // get the bytes------------------------------
            BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = pCallImage;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
            pCallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;


            try
            {
                // Decoding is the first step inside the try, so a reply that is not valid Base64
                // reaches the catch, which blanks the image and returns false.
                blobBytes = System.Convert.FromBase64String(pCallImage.Base64Image);
                var tmp_image_source = ImageSource.FromStream(
                    () =>
                    {
                        return new MemoryStream(blobBytes);
                    });

                // A new Image is created only when the button has none; it is assigned to
                // btn_image and nothing else is done with it here.
                if (p_button.btn_image == null)
                {
                    p_button.btn_image = new Image();

                }
                p_button.btn_image.Source = tmp_image_source;
                // Returns true once the source is assigned; the bytes themselves are read by the
                // factory only when the image source is opened.
                return true;

            }
            catch (Exception) // doesnt exist - put blank
            {
                if (p_button.btn_image != null)
                {
                    p_button.btn_image.Source = null;
                }
                // false tells the caller the button shows no image for this key.
                return false;
            }
        }


        // quick save full image no begin end
        public static async Task BrilelinFullUpload(byte[] p_bytes, EISAPIWebFENRINORImageQueryItem p_item)
        {
            // Sends p_bytes under p_item.azurekey with mode "UPLOADFULL"; the status field is not
            // set on the request, the reply is not inspected and nothing is registered.
            BrilelinImageMoveCall tmp_CallImage = new BrilelinImageMoveCall();

            tmp_CallImage.azurekey = p_item.azurekey;
            tmp_CallImage.dbNum = BrilelinGlobals.dbNum;
            tmp_CallImage.mode = "UPLOADFULL";
            tmp_CallImage.Base64Image = Convert.ToBase64String(p_bytes);

            BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_CallImage;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
            tmp_CallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;

            return;
        }
        //-------------------------------------------

        // Upload Images Needing upload from phone
        public static async Task BrilelinUploadImagesOnPhone(BrilelinSpinner p_BrilelinSpinner)
        {
            string p_azureKey = "";
            int p_countdown = 1;
            string tmp_text;
            byte[] input = null;
            List<string> pFileNameList = new List<string>();


            // g_UploadImageCount acts as a gate: zero returns without touching the folder, and the
            // method resets it at the end from what is left.
            if (BrilelinGlobals.g_UploadImageCount == 0) { return; }

            BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Getting Image Records", "Image Uploading", p_BrilelinSpinner);


            // get all file names
            var folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(BrilelinGlobals.g_imageplace_full_dir, CreationCollisionOption.OpenIfExists);
            // CreateFolderAsync with OpenIfExists makes sure the full-image folder exists; the
            // names are collected first, so deleting files during the loop does not change the
            // list being walked.
            var p_fileslist = folder.GetFilesAsync().Result;

            foreach (var file in p_fileslist)
            {
                pFileNameList.Add(file.Name);
            }

            // only when there is something to upload
            if (pFileNameList.Count > 0)
            {
                // loop through - upload images -----------------------
                foreach (string pFileName in pFileNameList)
                {
                    // Each file's key is its name up to the first dot, e.g. "abc.png" gives "abc";
                    // a name without a dot makes IndexOf return -1 and Substring throw, and the
                    // catch below leaves that file in place.
                    try
                    {
                        // Progress counts from 1, e.g. "Uploading Image 2 of 4" for the second of
                        // four files.
                        tmp_text = "Uploading Image " + p_countdown.ToString() + " of " + pFileNameList.Count.ToString();
                        BrilelinScreenGenStruct.BrilelinSpinMode("ON", tmp_text, "Image Uploading", p_BrilelinSpinner);


                        // get the azurekey
                        p_azureKey = pFileName.Substring(0, pFileName.IndexOf("."));

                        // open file-  (have to do this bec permissions are set that way so filedelete doesnt work
                        // answer is to copy the file to bytearray and then delete the image later.
                        IFile p_fileHook = await folder.GetFileAsync(pFileName);

                        // The file is read fully into memory and its stream closed before the
                        // upload, so the delete below acts on a file no longer open.
                        using (Stream stream = await p_fileHook.OpenAsync(XamStorage.FileAccess.ReadAndWrite))
                        {
                            long length = stream.Length;
                            input = new byte[length];
                            stream.Read(input, 0, (int)length);
                        }

                        // base 64 encode
                        string base64Image = System.Convert.ToBase64String(input);

                        // build call                                               
                        BrilelinImageMoveCall tmp_CallImage = new BrilelinImageMoveCall();
                        // Files are sent as full images with mode "UPLOADFULL" under the key taken
                        // from the file name.
                        tmp_CallImage.azurekey = p_azureKey;
                        tmp_CallImage.dbNum = BrilelinGlobals.dbNum;
                        tmp_CallImage.mode = "UPLOADFULL";
                        tmp_CallImage.Base64Image = base64Image;

                        BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = tmp_CallImage;
                        await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
                        tmp_CallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;

                        // remove file from phone
                        if (tmp_CallImage.status != "BAD")
                        {
                            // Any status other than "BAD" deletes the local file so it is not
                            // uploaded again; a "BAD" reply or an exception keeps it for the next
                            // run.
                            await p_fileHook.DeleteAsync();
                        }

                    }
                    catch (Exception)
                    {
                    }

                    // to next image
                    p_countdown += 1;
                }// end foreach
            }

            // The spinner is switched off before the recount; the recount itself shows no
            // progress.
            BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Getting Image Records", "Image Uploading", p_BrilelinSpinner);

            // get total images--------------
            p_fileslist = folder.GetFilesAsync().Result;
            // The count becomes the number of files still in the folder, e.g. five files of which
            // two got "BAD" leaves a count of 2.
            if (p_fileslist == null)
            {
                BrilelinGlobals.g_UploadImageCount = 0;
            }
            else
            {
                BrilelinGlobals.g_UploadImageCount = p_fileslist.Count;
            }

        }
        //--------------------------------------


        // SINGLE IMAGE UPLOAD
        public static async Task BrilelinQuickSaveThumbUpdate(byte[] p_bytes, string p_azurekey)
        {
            // Sends p_bytes as a thumbnail for p_azurekey with mode "QUICKTHUMB"; the reply is
            // read back but not checked, and nothing is registered.
            BrilelinImageMoveCall pCallImage = new BrilelinImageMoveCall();
            pCallImage.azurekey = p_azurekey;
            pCallImage.dbNum = BrilelinGlobals.dbNum;
            pCallImage.mode = "QUICKTHUMB";
            pCallImage.Base64Image = System.Convert.ToBase64String(p_bytes);

            BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = pCallImage;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
            pCallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;
        }

        // new quick - pass in class that has checks and settings
        public static async Task BrilelinQuickSaveThumbNew(byte[] p_bytes, EISAPIWebFENRINORImageQueryItem p_item)
        {
            // The single item is wrapped in a list because the registration post takes a list of
            // items.
            List<EISAPIWebFENRINORImageQueryItem> tmp_image_list = new List<EISAPIWebFENRINORImageQueryItem>();
            tmp_image_list.Add(p_item);
            // sending thumb
            BrilelinImageMoveCall pCallImage = new BrilelinImageMoveCall();
            pCallImage.azurekey = p_item.azurekey;
            pCallImage.dbNum = BrilelinGlobals.dbNum;
            // Mode "QUICKNEWTHUMB" sends the thumbnail bytes for a new item under its key.
            pCallImage.mode = "QUICKNEWTHUMB";
            pCallImage.Base64Image = System.Convert.ToBase64String(p_bytes);

            BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = pCallImage;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
            pCallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;

            // register the real items
            BrilelinImagePostCall tmp_call = new BrilelinImagePostCall();
            // The item is registered after the thumbnail call whatever its reply status was;
            // neither reply is checked here.
            tmp_call.db_num = BrilelinGlobals.dbNum;
            tmp_call.callnumber = "1";
            tmp_call.images = tmp_image_list;
            tmp_call.userid = BrilelinGlobals.g_userID;
            //---------------------
            BrilelinGlobals.g_BrilelinServerCall.BrilelinImagePostCallp = tmp_call;
            await BrilelinGlobals.g_BrilelinServerCall.GetBrilelinImagePostCall();
            tmp_call = BrilelinGlobals.g_BrilelinServerCall.BrilelinImagePostCallReturn;


            // ending       
        }

        // single image upload full with new logic
        public static async Task BrilelinQuickFullNew(byte[] p_bytes, EISAPIWebFENRINORImageQueryItem p_item)
        {
            // Same shape as the thumbnail version: the single item is wrapped in a list for the
            // registration post.
            List<EISAPIWebFENRINORImageQueryItem> tmp_image_list = new List<EISAPIWebFENRINORImageQueryItem>();
            tmp_image_list.Add(p_item);
            // sending full image
            BrilelinImageMoveCall pCallImage = new BrilelinImageMoveCall();
            pCallImage.azurekey = p_item.azurekey;
            pCallImage.dbNum = BrilelinGlobals.dbNum;
            // Mode "FULLNEW" sends the full image bytes for the new item.
            pCallImage.mode = "FULLNEW";
            pCallImage.Base64Image = Convert.ToBase64String(p_bytes);

            BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallp = pCallImage;
            await BrilelinGlobals.g_BrilelinServerCall.GetDaldeNexImageMoveCall();
            pCallImage = BrilelinGlobals.g_BrilelinServerCall.BrilelinImageMoveCallReturnp;

            // register the real items
            BrilelinImagePostCall tmp_call = new BrilelinImagePostCall();
            tmp_call.db_num = BrilelinGlobals.dbNum;
            tmp_call.callnumber = "1";
            tmp_call.images = tmp_image_list;
            tmp_call.userid = BrilelinGlobals.g_userID;
            //---------------------
            BrilelinGlobals.g_BrilelinServerCall.BrilelinImagePostCallp = tmp_call;
            await BrilelinGlobals.g_BrilelinServerCall.GetBrilelinImagePostCall();
            tmp_call = BrilelinGlobals.g_BrilelinServerCall.BrilelinImagePostCallReturn;

            // After upload and registration, UpdateDocsImage runs with the item's group id and
            // g_appID; this order puts it last, after the item has been registered.
            List<string> j_param = new List<string>();
            j_param.Add(tmp_image_list[0].groupid);
            j_param.Add(BrilelinGlobals.g_appID);

            await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.UpdateDocsImage, j_param);

        }
        //--------------------------------------------


        // convert memory to bytes ty xamarin
        public static byte[] ToByteArray(System.IO.Stream stream)
        {
            // Rewinds to the start first, so a stream that was just written can be passed in
            // directly; Position and Length require a seekable stream.
            stream.Position = 0;
            byte[] buffer = new byte[stream.Length];
            int totalBytesCopied = 0;
            // Read may return fewer bytes than asked, so the loop keeps reading into the remaining
            // part of the buffer; a 10-byte stream read as 6 then 4 fills it in two passes.
            while (totalBytesCopied < stream.Length)
                totalBytesCopied += stream.Read(buffer, totalBytesCopied, Convert.ToInt32(stream.Length) - totalBytesCopied);
            // The buffer is exactly stream.Length bytes long, holding the whole stream from
            // position 0.
            return buffer;
        }
    }
}
