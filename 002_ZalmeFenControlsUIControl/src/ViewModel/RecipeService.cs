/*
 * Manages recipes stored as folders under GlobalPathHelper.G_RecipeConfigurePath. It builds a
 * RecipeTreeNode tree from the disk and the stored Recipes list, keeps a flat RecipeList, and
 * writes back through Recipes.Write only the items marked IsHaveCreate. Selecting a node sets
 * SelecedRecipe; opening points every tab model at that recipe's folder through CurRecipePath and
 * DoTab, and saving writes the tabs and the list. Applying stores CurrentRecipeName, clones each
 * tab's parameter into RecipeParameters and publishes RecipeChanged. Command checks combine
 * read-only mode, the node's TreeType and role rights, and optional hooks can veto or replace
 * steps.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZallavoFramework.Core.Interfaces;
using ZallavoFramework.Core.Common;
using ZallavoFramework.Core.Events;
using ZalmeFen.ManagerService;
using ZalmeFen.ManagerService.Recipe;
using ZalmeFen.Controls.UIControl.Helper;
using Stylet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IoC = Stylet.IoC;
using MessageBox = ZallavoControl.Controls.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using System.Windows.Documents;
using ZallavoFramework.Core.Common.Command;
using Microsoft.Win32;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    /// <summary>
    /// Serves both as the view model bound by the recipe view and as the IRecipeService that other
    /// code calls. The constructor subscribes it to the event aggregator, so Handle receives
    /// ControlPropertyChange messages.
    /// </summary>
    public class RecipeService : ViewModelBase, IRecipeService, IHandle<ControlPropertyChange>
    {
        /// <summary>
        /// Comes from the constructor's argument, cast to IParamList. It supplies the Recipes
        /// parameter and receives the tab models each time RecipeItemList is replaced.
        /// </summary>
        private IParamList _paramList;
        /// <summary>
        /// Holds every recipe the UI knows, including ones not yet saved. Before each Write, only
        /// the items with IsHaveCreate set are copied into _recipe.Items.
        /// </summary>
        private ObservableCollection<RecipeItem> _recipeList = new ObservableCollection<RecipeItem>();
        /// <summary>
        /// Holds only the top-level nodes; deeper levels live in each node's Children. TreeType 0
        /// marks a recipe node and TreeType 1 a folder node.
        /// </summary>
        private ObservableCollection<RecipeTreeNode> _recipeTreeNodeList = new ObservableCollection<RecipeTreeNode>();
        private ObservableCollection<RecipeItemViewModel> _recipeItemsList = new ObservableCollection<RecipeItemViewModel>();
        private RecipeItem _selectedRecipe;
        private string _richText;
        private bool _isComment = false;
        private bool _isCreateTimme = false;
        private RecipeItemViewModel _selectedItem;
        /// <summary>
        /// Holds the selected tree node, which most command checks read directly. DeleteFolder and
        /// DeleteRecipe assign this field rather than the property, so those changes raise no
        /// notification and do not update SelecedRecipe.
        /// </summary>
        private RecipeTreeNode selectItem;
        /// <summary>
        /// Holds the Recipes parameter read at construction. Its Items and CurrentRecipeName (the
        /// applied recipe) are persisted by Write. Open and ApplyRecipe check it for null;
        /// DeleteFolder, RenameRecipe, DeleteRecipe and ChangeSelectItem read it directly, so they
        /// need it to be set.
        /// </summary>
        Recipes _recipe = null;
        /// <summary>
        /// Full folder of the recipe being edited. Assign it through CurRecipePath so that the tab
        /// models follow it.
        /// </summary>
        private string _curRecipePath;
        private string _curApplyRecipePath;
        private IRecipeComponentExtension _recipeExtension;
        private IUserManager _userManager;
        private IRouter _router;
        private ZipHelper _zipHelper = new ZipHelper();
        /// <summary>
        /// Becomes true once the open recipe's folder exists on disk; OpenRecipe, OpenNewRecipe and
        /// SaveRecipe refresh it. It gates ApplyRecipeCmd, so a newly created recipe cannot be
        /// applied until a save has created its folder.
        /// </summary>
        public bool TrySave = false;
        public bool AllowDrag { get; set; } = true;
        /// <summary>
        /// 配方列表
        /// </summary>
        public ObservableCollection<RecipeItem> RecipeList
        {
            get
            {
                return _recipeList;
            }
            set
            {
                // Replacing the collection rather than editing it raises a notification, so the
                // bound view rebinds to the new instance; DeleteFolder relies on this after it
                // filters the list.
                _recipeList = value;
                RaisePropertyChanged(nameof(RecipeList));
            }
        }
        public ObservableCollection<RecipeTreeNode> RecipeTreeNodeList
        {
            get
            {
                return _recipeTreeNodeList;
            }
            set
            {
                _recipeTreeNodeList = value;
                RaisePropertyChanged(nameof(RecipeTreeNodeList));
            }
        }
        /// <summary>
        /// 配方TAB列表
        /// </summary>
        public ObservableCollection<RecipeItemViewModel> RecipeItemList
        {
            get
            {
                return _recipeItemsList;
            }
            set
            {
                // Only assignment syncs the tabs into _paramList.RecipeParameters; adding to the
                // existing collection does not. _paramList must be set, or the Clear call throws.
                _recipeItemsList = value;
                _paramList.RecipeParameters.Clear();
                _paramList.RecipeParameters.AddRange(_recipeItemsList.Select(w => w.TabModel).ToList());
                RaisePropertyChanged(nameof(RecipeItemList));
            }
        }
        /// <summary>
        /// 当前选中的配方
        /// </summary>
        public RecipeItem SelecedRecipe
        {
            get
            {
                return _selectedRecipe;
            }
            set
            {
                // The field changes only when the value differs, but every step below runs on each
                // assignment, even for the same recipe. No PropertyChanged is raised for
                // SelecedRecipe itself.
                var b = _selectedRecipe == value;
                if (!b)
                {
                    _selectedRecipe = value;
                }
                // IsItemOpen is true only when the selected recipe is the same instance as
                // _openItem. Selecting another recipe shows it as not open, even though the tabs
                // still hold _openItem's data.
                if (_selectedRecipe != null && _openItem == _selectedRecipe)
                {
                    IsItemOpen = true;
                }
                else
                    IsItemOpen = false;

                if (_selectedRecipe != null)
                {
                    // FindNode matches the RecipeItem by reference. The selectItem field is set
                    // directly, so the SelectItem setter and its SelectItemChangeHandler do not
                    // run again; that setter is the one that calls this setter.
                    RecipeTreeNode node = FindNode(RecipeTreeNodeList, _selectedRecipe);
                    if (node != null)
                    {
                        selectItem = node;
                        selectItem.IsSelected = true;
                    }

                    // Builds a three-line info text. A recipe with PPID R1 and comment first run
                    // gives R1, first run and its create time, joined by carriage return plus line
                    // feed.
                    RichText = _selectedRecipe.PPID + "\r\n" + _selectedRecipe.Comment + "\r\n" + _selectedRecipe.CreateTime;
                }
                else
                {
                    RichText = "";
                }
                // Runs last, so a user without rights on the selected node never ends with
                // IsItemOpen true, whatever the branches above set. GetCurrentUserRight reads
                // selectItem, which the node lookup above may have just changed.
                if (!GetCurrentUserRight())
                    IsItemOpen = false;
            }
        }
        public bool IsComment
        {
            get
            {
                return _isComment;
            }
            set
            {
                _isComment = value;
                RaisePropertyChanged(nameof(IsComment));
            }
        }
        public bool IsCreateTime
        {
            get
            {
                return _isCreateTimme;
            }
            set
            {
                _isCreateTimme = value;
                RaisePropertyChanged(nameof(IsCreateTime));
            }
        }
        public string RichText
        {
            get
            {
                return _richText;
            }
            set
            {
                _richText = value;
                RaisePropertyChanged(nameof(RichText));
            }
        }
        public RecipeItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// 导入配方前置验证
        /// </summary>
        public event Func<string, string, string, bool> BeforeImportRecipeHandler;

        /// <summary>
        /// 目录选中后
        /// </summary>
        public event Action<string> SelectItemChangeHandler;
        /// <summary>
        /// Assigning a node without an Item, such as a folder, sets SelecedRecipe to null.
        /// Assigning null skips all of this and only raises the notification, so SelecedRecipe
        /// keeps its old value.
        /// </summary>
        public RecipeTreeNode SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                selectItem = value;
                if (selectItem != null)
                {
                    SelecedRecipe = selectItem.Item;

                    if (SelectItemChangeHandler != null)
                    {
                        // A folder gives the root plus the node's Path, while a recipe gives the
                        // root, its ParentPath and its PPID. For example, a folder with Path
                        // Line1\A gives root\Line1\A, and a recipe with ParentPath Line1 and PPID
                        // R1 gives root\Line1\R1.
                        var path = selectItem.Item == null ? Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.Path) : Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.Item.ParentPath, selectItem.Item.PPID);
                        SelectItemChangeHandler.Invoke(path);
                    }
                }

                RaisePropertyChanged(nameof(SelectItem));
            }
        }
        private bool isItemOpen = false;
        public bool IsItemOpen
        {
            get
            {
                return isItemOpen;
            }
            set
            {
                isItemOpen = value;
                RaisePropertyChanged(nameof(IsItemOpen));
            }
        }
        private bool isShowCommand = true;
        public bool IsShowCommand
        {
            get
            {
                return isShowCommand;
            }
            set
            {
                isShowCommand = value;
                RaisePropertyChanged(nameof(IsShowCommand));
            }
        }

        /// <summary>
        /// 新建按钮
        /// </summary>
        public ICommand NewRecipeCmd { get; set; }

        /// <summary>
        /// 打开按钮
        /// </summary>
        public ICommand OpenRecipeCmd { get; set; }

        /// <summary>
        /// 保存按钮
        /// </summary>
        public ICommand SaveRecipeCmd { get; set; }

        /// <summary>
        /// 复制按钮
        /// </summary>
        public ICommand CopyRecipeCmd { get; set; }

        /// <summary>
        /// 删除按钮
        /// </summary>
        public ICommand DeleteRecipeCmd { get; set; }

        /// <summary>
        /// 应用按钮
        /// </summary>
        public ICommand ApplyRecipeCmd { get; set; }

        /// <summary>
        /// 重命名按钮
        /// </summary>
        public ICommand RenameCmd { get; set; }

        /// <summary>
        /// 新建文件夹
        /// </summary>
        public ICommand NewFolderCmd { get; set; }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        public ICommand DeleteFolderCmd { get; set; }

        /// <summary>
        /// 导出配方
        /// </summary>
        public ICommand ExportCmd { get; set; }

        /// <summary>
        /// 导入配方
        /// </summary>
        public ICommand ImportCmd { get; set; }

        /// <summary>
        /// Goes through DoTab, so a tab rejected by BeforeDoTabHandler keeps its previous Dir.
        /// CurApplyRecipePath writes the same Dir property, so whichever of the two setters ran
        /// last decides where the tabs read and write.
        /// </summary>
        public string CurRecipePath
        {
            get
            {
                return _curRecipePath;
            }
            set
            {
                _curRecipePath = value;
                DoTab(s =>
                {
                    s.TabModel.Dir = _curRecipePath;
                });
            }
        }
        public string CurApplyRecipePath
        {
            get
            {
                return _curApplyRecipePath;
            }
            set
            {
                _curApplyRecipePath = value;

                DoTab(s =>
                {
                    s.TabModel.Dir = _curApplyRecipePath;
                });
            }
        }

        /// <summary>
        /// Subscribed to the extension's CancelCurrentRecipeApply. When passed true, it clears the
        /// applied recipe, persists that, and publishes RecipeChanged with a null name so listeners
        /// drop it. When passed false, it does nothing.
        /// </summary>
        private void RecipeExtension_CancelCurrentRecipeApply(bool obj)
        {
            if (obj)
            {
                _recipe.CurrentRecipeName = "";
                _recipe.Write();
                var eventAggregator = EventAggregator;
                eventAggregator?.Publish(new RecipeChanged
                {
                    RecipeName = null
                });
            }
        }

        /// <summary>
        /// Acts when the selected node has become hidden or disabled. It walks the top-level nodes
        /// in order, skips hidden or disabled ones, and uses the first that holds a visible,
        /// enabled leaf. It then selects that leaf, applies it and opens the applied recipe. It
        /// returns without changing anything when no recipe is applied.
        /// </summary>
        public void Handle(ControlPropertyChange message)
        {
            if (selectItem != null)
            {
                if (selectItem.Visibility == Visibility.Collapsed || !selectItem.IsEnabled)
                {
                    for (int i = 0; i < RecipeTreeNodeList.Count; i++)
                    {
                        RecipeTreeNode firstNode = null;
                        if (!RecipeTreeNodeList[i].IsEnabled || RecipeTreeNodeList[i].Visibility == Visibility.Collapsed)
                            continue;
                        // Fills firstNode with the first qualifying leaf, found depth-first. An
                        // empty folder also counts as a leaf, because a leaf here is only a node
                        // with no children.
                        ForeachNotes(RecipeTreeNodeList[i], ref firstNode);
                        if (firstNode != null)
                        {
                            if (string.IsNullOrEmpty(_recipe.CurrentRecipeName))
                                return;
                            if (firstNode.Visibility == Visibility.Collapsed)
                                return;
                            if (!firstNode.IsEnabled)
                                return;
                            // Apply() passes true, so ApplyRecipe runs synchronously on the leaf
                            // just selected; for an empty folder SelecedRecipe is null and nothing
                            // is applied. Open() then loads whatever CurrentRecipeName names.
                            SelectItem = firstNode;
                            Apply();
                            Open();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caller passes null. The search stops as soon as the reference is filled, so the
        /// first match in child order wins. A node that has children, or that fails the checks,
        /// only hands the search down to its children.
        /// </summary>
        private void ForeachNotes(RecipeTreeNode recipeTreeNode, ref RecipeTreeNode refRecipeTreeNode)
        {
            if (recipeTreeNode.Children.Count == 0 && recipeTreeNode.Visibility == Visibility.Visible && recipeTreeNode.IsEnabled)
            {
                refRecipeTreeNode = recipeTreeNode;
            }
            else
            {
                foreach (var item in recipeTreeNode.Children)
                {
                    ForeachNotes(item, ref refRecipeTreeNode);
                    if (refRecipeTreeNode != null) return;
                }
            }
        }

        /// <summary>
        /// 配方工程扩展
        /// </summary>
        public IRecipeComponentExtension RecipeComponentExtension
        {
            get
            {
                return _recipeExtension;
            }
            // Unhooks the previous extension before storing the new one. The -= before += keeps a
            // single subscription when the same extension is assigned twice.
            set
            {
                if (_recipeExtension != null)
                {
                    _recipeExtension.CancelCurrentRecipeApply -= RecipeExtension_CancelCurrentRecipeApply;
                }
                _recipeExtension = value;
                if (_recipeExtension != null)
                {
                    _recipeExtension.CancelCurrentRecipeApply -= RecipeExtension_CancelCurrentRecipeApply;
                    _recipeExtension.CancelCurrentRecipeApply += RecipeExtension_CancelCurrentRecipeApply;
                }
            }
        }

        /// <summary>
        /// Creates the commands first; WPF re-evaluates their predicates. Except New, NewFolder and
        /// Import, every command needs a selected node of the right TreeType (0 for a recipe, 1 for
        /// a folder), no read-only mode and rights on that node. Apply also needs TrySave and
        /// IsApplyEnabled, and Export needs the recipe folder on disk.
        /// </summary>
        public RecipeService(IParameterManager iParams)
        {
            NewRecipeCmd = new RelayCommand(New, obj => !UIControlManager.Instance.IsReadOnly);

            OpenRecipeCmd = new RelayCommand(Open, obj => selectItem != null && selectItem.TreeType == 0 && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            SaveRecipeCmd = new RelayCommand(Save, obj => selectItem != null && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            CopyRecipeCmd = new RelayCommand(Copy, obj => selectItem != null && selectItem.TreeType == 0 && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            DeleteRecipeCmd = new RelayCommand(Delete, obj => selectItem != null && selectItem.TreeType == 0 && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            ApplyRecipeCmd = new RelayCommand(Apply, obj => selectItem != null && selectItem.TreeType == 0 && !UIControlManager.Instance.IsReadOnly && TrySave && UIControlManager.Instance.IsApplyEnabled && GetCurrentUserRight());

            RenameCmd = new RelayCommand(Rename, obj => selectItem != null && selectItem.TreeType == 0 && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            NewFolderCmd = new RelayCommand(NewFolder, obj => !UIControlManager.Instance.IsReadOnly);

            DeleteFolderCmd = new RelayCommand(DeleteFolder, obj => selectItem != null && selectItem.TreeType == 1 && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            ExportCmd = new RelayCommand(ExportRecipe, obj => selectItem != null && selectItem.TreeType == 0 && !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight() && IsFileExist());

            ImportCmd = new RelayCommand(ImportRecipe, obj => !UIControlManager.Instance.IsReadOnly && GetCurrentUserRight());

            // iParams must also implement IParamList. Otherwise the as-cast gives null and the
            // GetParameter call below throws.
            _paramList = iParams as IParamList;

            var recipe = _paramList.GetParameter<Recipes>();
            _paramList.IMessage = this;
            if (recipe != null)
            {
                _recipe = recipe;

                // Builds the tree first. TraversalRecipeItems adds a RecipeItem to _recipe.Items
                // for each unlisted folder that directly holds files, so RecipeList, built next,
                // includes those too.
                TraversalRecipeItems(_recipe);

                RecipeList = new ObservableCollection<RecipeItem>(_recipe.Items);
            }
            // The aggregator is resolved after the tree is built. Subscribe makes Handle receive
            // ControlPropertyChange messages from then on.
            EventAggregator = IoC.Get<IEventAggregator>();
            _userManager = IoC.Get<IUserManager>();
            _router = IoC.Get<IRouter>();
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        /// <summary>
        /// When set to false and CreateNewPecipeHandler is attached, New hands creation to the
        /// handler instead of showing the dialog. CreateNewFolderByDefaultWay does the same for
        /// NewFolder and CreateNewFolderHandler.
        /// </summary>
        public bool CreateNewByDefaultWay { get; set; } = true;
        public bool CreateNewFolderByDefaultWay { get; set; } = true;

        /// <summary>
        /// 新建配方
        /// </summary>
        public event Action<IRecipeService, string> CreateNewPecipeHandler;

        /// <summary>
        /// 新建文件夹
        /// </summary>
        public event Func<IRecipeService, string, string> CreateNewFolderHandler;

        /// <summary>
        /// DOTAB的前置验证
        /// </summary>
        public event Func<RecipeItemViewModel, bool> BeforeDoTabHandler;


        /// <summary>
        /// Receives the relative Path of the dragged node and of the drop target; returning false
        /// cancels the drop before any tree or disk change.
        /// </summary>
        public event Func<string, string, bool> BeforeDragHandler;

        private void RecipeTreeNodeList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RecipeTreeNodeList.CollectionChanged -= RecipeTreeNodeList_CollectionChanged;
            if (RecipeTreeNodeList.Count > 0)
            {
            }
            RecipeTreeNodeList.CollectionChanged += RecipeTreeNodeList_CollectionChanged;
        }

        /// <summary>
        /// When the selected recipe is the open one, it first writes every tab to disk, so the
        /// archive holds the current edits; it returns without exporting when no edit path is set.
        /// It then asks for a target folder and zips the recipe's folder to DisplayName.zip there,
        /// asking before overwriting an existing file.
        /// </summary>
        private void ExportRecipe(object obj)
        {

            if (selectItem == null) return;
            if (_openItem != null && selectItem.Item.PPID == _openItem.PPID)
            {
                if (string.IsNullOrEmpty(_curRecipePath)) return;
                if (!Directory.Exists(_curRecipePath)) Directory.CreateDirectory(CurRecipePath);
                DoTab(w =>
                {
                    w.TabModel.Write();
                });
            }

            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The selected node's Path gives the source folder. For example, Path Line1\R1 and
                // chosen folder X zip root\Line1\R1 into X\R1.zip.
                string tpath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.Path);
                string zipFile = Path.Combine(fbd.SelectedPath, selectItem.DisplayName + ".zip");
                if (File.Exists(zipFile))
                {
                    MessageBoxResult result = MessageBox.Show(LangGet.GetMessage("RecipeServiceSameNameCover"), null, "", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
                    if (result == MessageBoxResult.No)
                        return;
                }
                AsyncZip(tpath, Path.Combine(fbd.SelectedPath, selectItem.DisplayName + ".zip"));
            }

        }

        /// <summary>
        /// async void: an error from zipping, such as an unwritable target folder, is shown here
        /// after the wait overlay stops. The overlay and the message box are driven from the worker
        /// thread.
        /// </summary>
        private async void AsyncZip(string path, string zipPath)
        {
            await Task.Run(() =>
            {
                var returnVal = _router.WaitingAsync("Loading...");
                try
                {
                    // A failure returns early after showing its own message, so the completion
                    // message appears only when Zip returns normally.
                    _zipHelper.Zip(path, zipPath);
                }
                catch (Exception ex)
                {
                    _router.StopWaiting(true);
                    MessageBox.Show(ex.Message);
                    return;
                }

                _router.StopWaiting(true);
                MessageBox.Show(LangGet.GetMessage("ExportCompleted"), null, "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            });
        }

        /// <summary>
        /// The import target is the selected folder, or the parent folder of a selected recipe, or
        /// the root. For example, a recipe under Line1 gives root\Line1, and a top-level recipe
        /// gives root. The recipe name comes from the zip's file name, so R7.zip imports R7.
        /// </summary>
        private void ImportRecipe(object obj)
        {
            string path = string.Empty;
            if (selectItem != null)
            {
                path = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.TreeType == 1 ? selectItem.Path : selectItem.ParentNode == null ? "" : selectItem.ParentNode.Path);
            }
            else
            {
                path = GlobalPathHelper.G_RecipeConfigurePath;
            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Zip File (*.zip)|*.zip";
            if (ofd.ShowDialog() == true)
            {
                string pid = Path.GetFileNameWithoutExtension(ofd.FileName);
                // The duplicate check ignores case and covers every recipe in every folder,
                // because PPIDs identify recipes across the whole tree.
                if (RecipeList.ToList().Exists(w => w.PPID.ToLower() == pid.ToLower()))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceSameRecipe"));
                }
                else if (BeforeImportRecipeHandler == null || BeforeImportRecipeHandler(ofd.FileName, path, pid))
                {
                    AsyncUnZip(ofd.FileName, path, pid);
                }
            }
        }

        /// <summary>
        /// Places a node by the same rule as ImportRecipe and NewRecipe: with no selection or a
        /// top-level recipe selected, it goes to the root list; with a folder selected, into that
        /// folder; with a nested recipe selected, beside it in the parent's Children.
        /// </summary>
        private void AddtoRecipeTreeNodeList(RecipeTreeNode fnode)
        {
            if (selectItem == null || (selectItem.ParentNode == null && selectItem.TreeType == 0))
            {
                RecipeTreeNodeList.Add(fnode);
            }
            else if (selectItem.TreeType == 1)
            {
                selectItem.Children.Add(fnode);
            }
            else if (selectItem.TreeType == 0)
            {
                selectItem.ParentNode.Children.Add(fnode);
            }
        }

        /// <summary>
        /// Extraction runs on a worker thread. The list and tree changes go through
        /// Dispatcher.Invoke because the ObservableCollections are bound to the view.
        /// </summary>
        private async void AsyncUnZip(string fileName, string path, string pid)
        {
            await Task.Run(() =>
            {
                var returnVal = _router.WaitingAsync("Loading...");
                if (_zipHelper.UnZip(fileName, path))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        RecipeItem item = new RecipeItem()
                        {
                            PPID = pid,
                            IsHaveCreate = false,
                            Comment = "",
                            CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        };
                        RecipeList.Add(item);
                        // ParentPath repeats the folder choice from ImportRecipe in relative form:
                        // a selected folder Line1 gives Line1, and a top-level recipe or no
                        // selection gives an empty string.
                        item.ParentPath = selectItem == null ? "" : selectItem.TreeType == 1 ? selectItem.Path : selectItem.TreeType == 0 ? selectItem.ParentNode == null ? "" : selectItem.ParentNode.Path : "";
                        RecipeTreeNode parentTreeNode = selectItem == null ? null : selectItem.TreeType == 1 ? selectItem :(selectItem.ParentNode==null ? null: selectItem.ParentNode);
                        RecipeTreeNode childTreeNode = new RecipeTreeNode()
                        {
                            DisplayName = pid,
                            ParentNode = parentTreeNode,
                            TreeType = 0,
                            Item = item,
                            Path = Path.Combine(item.ParentPath, pid),
                            Icon = "pack://application:,,,/ZalmeFen.Controls.UIControl;component/Icon/excel-5.png"
                        };
                        childTreeNode.Item = item;
                        // The node is added before SelecedRecipe is assigned, so FindNode in that
                        // setter can find and select it. IsHaveCreate is then set so that the
                        // following write includes the imported recipe.
                        AddtoRecipeTreeNodeList(childTreeNode);
                        SelecedRecipe = item;
                        if (SelecedRecipe != null)
                            SelecedRecipe.IsHaveCreate = true;
                        if (_recipe != null)
                        {
                            _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                            _recipe.Write();
                        }
                        SelectItem = childTreeNode;
                    }));
                }
                _router.StopWaiting(true);
                MessageBox.Show(LangGet.GetMessage("ImportCompleted"), null, "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            });
        }

        private void Rename(object obj)
        {
            RenameRecipe(SelecedRecipe == null ? null : SelecedRecipe.PPID);
        }

        //重命名文件夹
        private bool MoveFolder(string sourcePath, string destPath)
        {
            // 检查源文件夹是否存在
            if (!Directory.Exists(sourcePath))
                return false;

            // 检查目标文件夹是否存在
            if (!Directory.Exists(destPath))
                Directory.CreateDirectory(destPath); // 如果目标文件夹不存在，创建它

            // Any exception from FileHelper.MoveFolder becomes false. DragDrop then skips updating
            // RecipeList and writing the list, but the tree change it made before the move stays.
            try
            {
                FileHelper.MoveFolder(sourcePath, destPath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles three kinds of drop target. A top-level recipe moves the source to the root, a
        /// recipe inside a folder moves it into that folder, and a folder node moves it into that
        /// folder. Each branch first changes the tree and the node's Path, then moves the folder on
        /// disk, and updates and writes the recipe list only if the move returned true.
        /// </summary>
        public void DragDrop(RecipeTreeNode sNode, RecipeTreeNode dNode)
        {
            /*
             * 
             *拖动 级联文件夹的功能：根据不同fuUi需求，是否可以移动到文件夹下
             *父节点是文件夹的子节点只能拖动到这个文件夹下
            */
            if (BeforeDragHandler != null)
            {
                if(!BeforeDragHandler(sNode.Path,dNode.Path))
                {
                    return;
                }
            }
            if (dNode.TreeType == 0)//孩子节点，TreeType==0 文件；TreeType==1 文件夹
            {
                //孩子节点的父节点为null
                if (dNode.ParentNode == null)//放到一级目录
                {
                    //移除在原级节点下的备份,sNode原本父节点为null或者非null
                    if (sNode.ParentNode != null)
                    {
                        sNode.ParentNode.Children.Remove(sNode);
                    }
                    else
                        RecipeTreeNodeList.Remove(sNode);
                    //修改指向父节点为null
                    sNode.ParentNode = null;
                    //放到一级目录下
                    RecipeTreeNodeList.Add(sNode);
                    //移动文件夹
                    //1、从文件中找到本地的配方路径
                    var sourcePath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, sNode.Path);
                    // For example, a source with Path Line1\R1 moves from root\Line1\R1 to
                    // root\R1, and its Path becomes R1.
                    var path = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, sNode.DisplayName);
                    //修改Path
                    sNode.Path = sNode.DisplayName;
                    if (MoveFolder(sourcePath, path))
                    {
                        //修改item.ParentPath
                        var recipeItem = RecipeList.FirstOrDefault(w => w.PPID == sNode.DisplayName);
                        if (recipeItem != null)
                        {
                            recipeItem.ParentPath = "";
                            recipeItem.IsHaveCreate = true;
                            // The item is marked closed because CurRecipePath still names the
                            // folder it had before the move.
                            IsItemOpen = false;
                            if (_recipe != null)
                            {
                                _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                                _recipe.Write();
                            }
                            if (!GetCurrentUserRight())
                                IsItemOpen = false;

                        }
                    }

                }
                else
                {
                    // Acts only when the target recipe's parent is a folder; otherwise the drop
                    // changes nothing.
                    if (dNode.ParentNode.TreeType == 1)//父节点为文件夹
                    {
                        //移除在原级节点下的备份,sNode原本父节点为null或者非null
                        if (sNode.ParentNode != null)
                        {
                            sNode.ParentNode.Children.Remove(sNode);
                        }
                        else
                            RecipeTreeNodeList.Remove(sNode);
                        //修改指向父节点为文件夹节点
                        sNode.ParentNode = dNode.ParentNode;
                        //放到文件夹目录下
                        dNode.ParentNode.Children.Add(sNode);
                        //移动文件夹
                        //1、从文件中找到本地的配方路径
                        var sourcePath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, sNode.Path);
                        // For example, a target whose parent folder has Path Line2 sends source R1
                        // to root\Line2\R1 and gives the node the Path Line2\R1.
                        var path = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, dNode.ParentNode.Path, sNode.DisplayName);
                        //修改Path
                        sNode.Path = sNode.ParentNode == null ? "" : dNode.ParentNode.Path + "\\" + sNode.DisplayName;
                        if (MoveFolder(sourcePath, path))
                        {
                            //修改item.ParentPath
                            var recipeItem = RecipeList.FirstOrDefault(w => w.PPID == sNode.DisplayName);
                            if (recipeItem != null)
                            {
                                recipeItem.ParentPath = dNode.ParentNode.Path;
                                recipeItem.IsHaveCreate = true;
                                IsItemOpen = false;
                                if (_recipe != null)
                                {
                                    _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                                    _recipe.Write();
                                }
                                if (!GetCurrentUserRight())
                                    IsItemOpen = false;
                            }
                        }
                    }
                }

            }
            else if (dNode.TreeType == 1)//文件夹
            {
                //移除在原级节点下的备份,sNode原本父节点为null或者非null
                if (sNode.ParentNode != null)
                {
                    sNode.ParentNode.Children.Remove(sNode);
                }
                else
                    RecipeTreeNodeList.Remove(sNode);//一级目录没有父节点，使用此方式删除一级目录节点
                //修改指向父节点为文件夹节点
                sNode.ParentNode = dNode;
                //放到文件夹目录下
                dNode.Children.Add(sNode);
                //移动文件夹
                //1、从文件中找到本地的配方路径
                var oldpath = sNode.Path;
                var sourcePath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, sNode.Path);
                var path = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, dNode.Path, sNode.DisplayName);
                //修改Path
                sNode.Path = dNode.Path + "\\" + sNode.DisplayName;
                if (MoveFolder(sourcePath, path))
                {
                    // The nodes and recipes inside a moved folder take its new path.
                    MoveChildPaths(sNode);
                    // MoveChildPaths has just changed the ParentPath of the recipes inside the
                    // moved folder, so the list is written once whenever the folder has children.
                    if (sNode.Children.Count > 0 && _recipe != null)
                    {
                        _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                        _recipe.Write();
                    }
                    //修改item.ParentPath
                    var recipeItem = RecipeList.FirstOrDefault(w => w.PPID == sNode.DisplayName);
                    if (recipeItem != null)
                    {
                        recipeItem.ParentPath = dNode.Path;
                        recipeItem.IsHaveCreate = true;
                        IsItemOpen = false;
                        if (_recipe != null)
                        {
                            _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                            _recipe.Write();
                        }

                        if (!GetCurrentUserRight())
                            IsItemOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the path of every node under a node from the node's own path, and the ParentPath
        /// of their recipes.
        /// </summary>
        private void MoveChildPaths(RecipeTreeNode node)
        {
            // Each child's Path is set before recursing, so its own children build on the new
            // value. For example, Line2\Sub gives its child R3 the Path Line2\Sub\R3 and R3's
            // recipe the ParentPath Line2\Sub.
            foreach (var child in node.Children)
            {
                child.Path = node.Path + "\\" + child.DisplayName;
                if (child.Item != null)
                {
                    child.Item.ParentPath = node.Path;
                }
                MoveChildPaths(child);
            }
        }

        /// <summary>
        /// The component hooks called on New, Save, Open, Copy, Apply and Delete; when this is
        /// null, those calls are skipped.
        /// </summary>
        private IRecipeComponent _irecipe;

        public IRecipeComponent RecipeComponent
        {
            get
            {
                return _irecipe;
            }
            set
            {
                _irecipe = value;
            }
        }

        public ICommand SelectItemChangeCommand
        {
            get
            {
                // Each read of the property returns a new RelayCommand. A null parameter is
                // ignored, and a parameter that is not a RecipeTreeNode makes the cast throw.
                return new RelayCommand((param) =>
                {
                    if (param != null)
                    {
                        SelectItem = (RecipeTreeNode)param;
                    }
                });
            }
        }

        /// <summary>
        /// Takes the name from CreateNewFolderHandler or from the dialog; only the dialog's name is
        /// checked against 50 characters after trimming. With a folder selected, the new folder
        /// goes inside it. With a recipe or nothing selected, it goes to the root, even when the
        /// recipe sits inside a folder.
        /// </summary>
        private void NewFolder(object obj)
        {
            RecipeNewFolder nWin = new RecipeNewFolder();
            nWin.Owner = Application.Current.MainWindow;
            string path = "";
            string recipeFolder = "NewFolder";
            RecipeTreeNode pnode;

            if (!CreateNewFolderByDefaultWay && CreateNewFolderHandler != null)
            {
                string ppath = selectItem == null ? "" : selectItem.TreeType == 1 ? selectItem.Path : "";
                // The handler gets the selected folder's Path, or an empty string. Its return
                // value is used as the folder name without the length check.
                recipeFolder = CreateNewFolderHandler(this, ppath);
            }
            else
            {
                if (nWin.ShowDialog() == true)
                {
                    if (nWin.ItemName.Trim().Length > 50)
                    {
                        System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceFolderCannotExceed50Characters"));
                        return;
                    }
                    recipeFolder = nWin.ItemName;
                }
                else
                {
                    return;
                }
            }
            pnode = selectItem == null ? null : selectItem.TreeType == 1 ? selectItem : null;

            //产生的NewFolder文件夹存储路径，用于最后一次文件夹创建路径判断
            if (selectItem != null && selectItem.TreeType == 1)
            {

                path = selectItem.Path + "\\" + recipeFolder;
            }
            else
            {
                path = recipeFolder;
            }
            if (_recipeExtension != null)
            {
                // The extension can veto the folder by its relative path, such as Line1\New for a
                // folder New inside Line1.
                if (!_recipeExtension.NewFoler(path)) return;
            }

            RecipeTreeNode tn = new RecipeTreeNode()
            {
                TreeType = 1,
                ParentNode = pnode,
                DisplayName = recipeFolder,
                Icon = "pack://application:,,,/ZalmeFen.Controls.UIControl;component/Icon/folder-3.png",
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };

            if (selectItem != null && selectItem.TreeType == 1)
            {
                // The duplicate check ignores case and covers only siblings. At the root it also
                // compares against top-level recipe names.
                if (SelectItem.Children.ToList().Exists(w => w.DisplayName.ToLower() == tn.DisplayName.ToLower()))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceDirectorySameFolder"));
                    return;
                }
                tn.Path = selectItem.Path + "\\" + tn.DisplayName;

                // The root and the relative Path are joined by string concatenation, so a folder
                // New inside Line1 is created at root\Line1\New.
                Directory.CreateDirectory(Path.Combine(GlobalPathHelper.G_RecipeConfigurePath + "\\" + tn.Path));
                SelectItem.Children.Add(tn);
            }
            else
            {
                if (RecipeTreeNodeList.ToList().Exists(w => w.DisplayName.ToLower() == tn.DisplayName.ToLower()))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceDirectorySameFolder"));
                    return;
                }
                tn.Path = tn.DisplayName;
                RecipeTreeNodeList.Add(tn);
                Directory.CreateDirectory(Path.Combine(GlobalPathHelper.G_RecipeConfigurePath + "\\" + tn.Path));
            }
            tn.IsExpanded = true;
            tn.IsSelected = true;
            // Selecting through the property runs SelectItemChangeHandler and sets SelecedRecipe
            // to null, because the folder node has no Item.
            SelectItem = tn;
        }

        /// <summary>
        /// Runs only when a role is current. It calls DeleteControlRight for the control name with
        /// each of the four values shown. Exceptions are swallowed, so a failure here never stops
        /// the deletion that called it.
        /// </summary>
        private void DeleteControlRight(string controlId)
        {
            try
            {
                if (_userManager.CurrentRoleId.HasValue)
                {
                    if (_userManager.CurrentRoleId.HasValue)
                    {
                        _userManager.DeleteControlRight(controlId, 0, () =>
                        {
                            return true;
                        });

                        _userManager.DeleteControlRight(controlId, 1, () =>
                        {
                            return true;
                        });

                        _userManager.DeleteControlRight(controlId, 2, () =>
                        {
                            return true;
                        });

                        _userManager.DeleteControlRight(controlId, int.MaxValue, () =>
                        {
                            return true;
                        });


                    }
                }
            }
            catch (Exception)
            {

            }
        }
        private void DeleteFolder(object obj)
        {
            /*
             *1、检查当前选择的配方对应展开配方文件夹是否存在，进行对应操作
             *2、检查当前激活配方是否存在供当前目录存在，进行对应操作
             *用item.ParentPath = selectItem.Path判断进行操作
             *用item.ParentPath = selectItem.ParentNode.Path判断进行操作
            */
            if (selectItem == null) return;
            // Finds the applied recipe. When its ParentPath contains the folder's Path, the delete
            // is refused; for example, folder Line1 with the applied recipe under Line1\Sub is
            // blocked.
            RecipeItem item = RecipeList.ToList().Find(w => w.PPID == _recipe.CurrentRecipeName);
            if (item != null && !string.IsNullOrEmpty(item.ParentPath) && item.ParentPath.Contains(selectItem.Path))
            {
                MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceRecipeFolderConnotDelete"), "", "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
                return;
            }

            if (_recipeExtension != null)
            {
                if (!_recipeExtension.DeleteFloder(selectItem.Path)) return;
            }

            // After confirmation, the folder is removed from disk recursively before the list is
            // filtered and written. RecipeList is then replaced, so the view rebinds.
            if (MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("DeleteAllFormulasInTheCurrentFolder"), "", "", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.None) == MessageBoxResult.Yes)
            {
                try
                {
                    var deletepath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.Path);
                    if (Directory.Exists(deletepath)) Directory.Delete(deletepath, true);

                    // Removes every item whose ParentPath contains the folder path, which includes
                    // nested subfolders, then writes the list.
                    var removeList = RecipeList.ToList();//一次性删除当前父文件夹下属子文件集合
                    removeList.RemoveAll(w => w.ParentPath.Contains(selectItem.Path));
                    _recipe.Items = removeList;
                    _recipe.Write();
                    RecipeList = new ObservableCollection<RecipeItem>(_recipe.Items);

                    // Picks the next selection before removing the node: the previous sibling,
                    // else the next one, else the parent. For example, with children A, B, C,
                    // deleting B selects A and deleting A selects B; an only child hands the
                    // selection to its parent. The field is assigned directly, so no notification
                    // is raised.
                    if (selectItem.ParentNode != null)
                    {
                        RecipeTreeNode ntreenode = selectItem.ParentNode;
                        int index = ntreenode.Children.IndexOf(selectItem);
                        int count = ntreenode.Children.Count - 1;
                        if (index - 1 > -1 && ntreenode != null && count > 0)
                            selectItem = ntreenode.Children[index - 1];
                        else if (index == 0 && ntreenode != null && count > 0)
                            selectItem = ntreenode.Children[index + 1];
                        else if (ntreenode != null && count == 0)
                            selectItem = ntreenode;
                        else
                            selectItem = null;
                        ntreenode.Children.RemoveAt(index);
                    }
                    else
                    {
                        // The same choice among top-level nodes, with no parent to fall back on,
                        // so deleting the last top-level node leaves nothing selected.
                        int index = _recipeTreeNodeList.IndexOf(selectItem);
                        int count = _recipeTreeNodeList.Count - 1;
                        if (index - 1 > -1 && count > 0) // 当将当前文件不是第一个时，删除 先选择前一个(index - 1)
                            selectItem = _recipeTreeNodeList[index - 1];// 将要删除的父级配方目录 
                        else if (index == 0 && count > 0) // 如果将要被删除的文件夹是第一总文件夹，且除当前文件夹还有文件夹存在时，选择其后的文件夹
                            selectItem = _recipeTreeNodeList[index + 1];
                        else
                            selectItem = null;
                        _recipeTreeNodeList.RemoveAt(index);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Application.Current.MainWindow, ex.Message);
                }
            }
        }

        /// <summary>
        /// The recipe whose data the tabs currently hold; OpenRecipe and OpenNewRecipe set it, and
        /// SelecedRecipe and ExportRecipe compare against it.
        /// </summary>
        private RecipeItem _openItem;
        /// <summary>
        /// First makes sure the root and each listed recipe's folder exist, so every stored item
        /// can be matched by ForeachDir. It then scans the disk and keeps the top-level nodes
        /// sorted by CreateTime, oldest first.
        /// </summary>
        private void TraversalRecipeItems(Recipes recipe)
        {
            DirectoryInfo info = new DirectoryInfo(GlobalPathHelper.G_RecipeConfigurePath);
            if (!info.Exists) info.Create();
            foreach (var item in recipe.Items)
            {
                var path = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, item.ParentPath, item.PPID);
                DirectoryInfo childrenInfo = new DirectoryInfo(path);
                if (!childrenInfo.Exists) childrenInfo.Create();
            }
            bool flag = false;
            ObservableCollection<RecipeTreeNode> tns = new ObservableCollection<RecipeTreeNode>();
            ForeachDir(info, tns, null, recipe, ref flag);
            // Nodes with an empty CreateTime are dropped from the tree. DateTime.Parse throws on a
            // CreateTime it cannot read.
            IOrderedEnumerable<RecipeTreeNode> regroup = tns.Where(w => !string.IsNullOrEmpty(w.CreateTime)).OrderBy(w => DateTime.Parse(w.CreateTime));

            RecipeTreeNodeList = new ObservableCollection<RecipeTreeNode>(regroup);
            RecipeTreeNodeList.CollectionChanged += RecipeTreeNodeList_CollectionChanged;

        }
        /// <summary>
        /// Sorts each subdirectory, in creation-time order, into one of three cases. A folder
        /// matching a listed recipe becomes a recipe node. An unlisted folder that directly holds
        /// files becomes a recipe node, and a new item for it is added to recipe.Items. Any other
        /// folder becomes a folder node and is scanned recursively.
        /// </summary>
        private void ForeachDir(DirectoryInfo info, ObservableCollection<RecipeTreeNode> tn, RecipeTreeNode parentNode, Recipes recipe, ref bool flag)
        {
            bool haveFileFlag = false;
            //查找文件夹
            //每一个文件夹遍历
            foreach (var dirInfo in info.GetDirectories().OrderBy(v => v.CreationTime))
            {
                //文件的创建时间
                flag = false;
                // Matching compares full paths as exact strings, so an item is found only when
                // root\ParentPath\PPID spells the directory's FullName the same way.
                RecipeItem item = recipe.Items.Find(w => Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, w.ParentPath, w.PPID) == dirInfo.FullName);
                // Strips the root prefix to get the relative Path. For example, with root C:\R,
                // the folder C:\R\Line1\R1 gives Line1\R1.
                string path = dirInfo.FullName.Replace(GlobalPathHelper.G_RecipeConfigurePath + "\\", "");
                if (item != null)
                {
                    RecipeTreeNode tchildrentn = new RecipeTreeNode()
                    {
                        CreateTime = item.CreateTime,
                        DisplayName = dirInfo.Name,
                        ParentNode = parentNode,
                        TreeType = 0,
                        Path = path,
                        IsSaved = true,
                        Icon = "/ZalmeFen.Controls.UIControl;component/Icon/excel-5.png"
                    };
                    tchildrentn.Item = item;
                    flag = true;
                    haveFileFlag = true;
                    tn.Add(tchildrentn);
                }
                else
                {
                    RecipeTreeNode child = new RecipeTreeNode()
                    {
                        DisplayName = dirInfo.Name,
                        ParentNode = parentNode,
                        IsExpanded = true,
                        IsSaved = true,
                        TreeType = 1,
                        Path = path,
                        Icon = "/ZalmeFen.Controls.UIControl;component/Icon/folder-3.png",
                        CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    };
                    if (dirInfo.GetFiles().Length != 0)
                    {
                        child = new RecipeTreeNode()
                        {
                            DisplayName = dirInfo.Name,
                            ParentNode = parentNode,
                            IsExpanded = true,
                            IsSaved = true,
                            TreeType = 0,
                            Path = path,
                            Icon = "/ZalmeFen.Controls.UIControl;component/Icon/excel-5.png",
                            CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        };

                        RecipeItem fitem = new RecipeItem()
                        {
                            PPID = dirInfo.Name,
                            ParentPath = dirInfo.Parent.FullName.Replace(GlobalPathHelper.G_RecipeConfigurePath + "\\", "").Replace(GlobalPathHelper.G_RecipeConfigurePath, ""),
                            CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        };
                        recipe.Items.Add(fitem);

                        child.Item = fitem;
                    }
                    else
                    {
                        ObservableCollection<RecipeTreeNode> ftn = new ObservableCollection<RecipeTreeNode>();
                        ForeachDir(dirInfo, ftn, child, recipe, ref flag);
                        if (flag)
                        {
                            IOrderedEnumerable<RecipeTreeNode> regroup = ftn.Where(w => !string.IsNullOrEmpty(w.CreateTime)).OrderBy(w => DateTime.Parse(w.CreateTime));
                            child.Children = new ObservableCollection<RecipeTreeNode>(regroup);
                            // Children are sorted oldest first, so a folder holding recipes takes
                            // the CreateTime of its newest child. Folders without recipes keep the
                            // time of the scan.
                            child.CreateTime = child.Children[child.Children.Count - 1].CreateTime;
                        }
                        else
                        {
                            if (ftn != null)
                            {
                                IOrderedEnumerable<RecipeTreeNode> regroup = ftn.Where(w => !string.IsNullOrEmpty(w.CreateTime)).OrderBy(w => DateTime.Parse(w.CreateTime));
                                child.Children = new ObservableCollection<RecipeTreeNode>(regroup);
                            }
                        }
                    }
                    tn.Add(child);
                }
            }
            // The result is true when a listed recipe sits directly at this level, or when the
            // last subdirectory scanned reported one.
            flag = flag || haveFileFlag;
        }

        /// <summary>
        /// Clones of the applied recipe's tab parameters. ApplyRecipe refills them after a
        /// successful apply, and SaveRecipe refills them when the saved recipe is the applied one.
        /// </summary>
        private List<IRecipeParameter> _recipeParameters = new List<IRecipeParameter>();
        public List<IRecipeParameter> RecipeParameters
        {
            get
            {
                return _recipeParameters;
            }
        }
        /// <summary>
        /// Runs the action on each tab. When BeforeDoTabHandler is attached, only tabs it approves
        /// are touched; open, save, path changes and new recipes all go through this filter.
        /// </summary>
        private void DoTab(Action<RecipeItemViewModel> fun)
        {
            if (RecipeItemList.Count == 0) return;

            foreach (var recipeItem in RecipeItemList)
            {
                if (BeforeDoTabHandler != null)
                {
                    if (BeforeDoTabHandler(recipeItem))
                    {
                        fun.Invoke(recipeItem);
                    }
                }
                else
                {
                    fun.Invoke(recipeItem);
                }
            }
        }

        /// <summary>
        /// When a recipe is open and differs from the applied one, it reloads the applied one; with
        /// nothing open, it does nothing.
        /// </summary>
        public void ChangeRecipeToCurrent()
        {
            if (_openItem != null && _openItem.PPID != _recipe.CurrentRecipeName)
            {
                Open();
            }
        }
        public void Open()
        {
            // Looks up the applied name in _recipe.Items, selects that item, and then opens it.
            // Open(null) searches RecipeList, so the item must be in both.
            if (_recipe == null || string.IsNullOrEmpty(_recipe.CurrentRecipeName)) return;
            RecipeItem existRecipeItem = _recipe.Items.Find(w => w.PPID == _recipe.CurrentRecipeName);
            if (existRecipeItem != null)
            {
                SelecedRecipe = existRecipeItem;
                Open(null);
            }
        }

        /// <summary>
        /// Compares items by reference and descends only into nodes that are not recipes (TreeType
        /// other than 0). It returns null when no node holds that exact instance.
        /// </summary>
        protected RecipeTreeNode FindNode(ObservableCollection<RecipeTreeNode> tnodeList, RecipeItem item)
        {
            foreach (RecipeTreeNode treeNode in tnodeList)
            {
                if (treeNode.Item == item)
                    return treeNode;
                else if (treeNode.TreeType == 0)
                {
                    continue;
                }
                else
                {
                    RecipeTreeNode ntreenode = FindNode(treeNode.Children, item);
                    if (ntreenode != null)
                        return ntreenode;
                }
            }
            return null;
        }

        private void Save(object value)
        {
            SaveRecipe();
        }

        private void Copy(object value)
        {
            try
            {
                if (SelecedRecipe == null) return;
                string srecipe = SelecedRecipe.PPID;
                // The source folder and its parent must both exist before the dialog opens. The
                // copy is created beside the source by CopyRecipe.
                string fpath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, SelecedRecipe.ParentPath, SelecedRecipe.PPID);//原地址
                string dpath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, SelecedRecipe.ParentPath);//目标拷贝地址
                if (!Directory.Exists(dpath))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceRecipeFolderNotExist"));
                    return;
                }
                if (!Directory.Exists(fpath))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceRecipeDoesNotExist"));
                    return;
                }
                RecipeNewWindow nWin = new RecipeNewWindow(SelecedRecipe);
                nWin.Owner = Application.Current.MainWindow;
                if (nWin.ShowDialog() != true)
                    return;
                // The new name is checked against all recipes, ignoring case, as New and
                // RenameRecipe do.
                if (RecipeList.ToList().Exists(w => w.PPID.ToLower() == nWin.Item.PPID.ToLower()))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceSameRecipe"));
                    return;
                }
                string str = StringFromRichTextBox(nWin.rtxtComment);
                CopyRecipe(srecipe, nWin.Item.PPID, nWin.Item.Comment);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Application.Current.MainWindow, ex.Message);
            }
        }
        private string StringFromRichTextBox(System.Windows.Controls.RichTextBox rtb)
        {
            // Reads the whole FlowDocument of the rich text box as plain text.
            TextRange txtRang = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            return txtRang.Text;
        }
        private void Delete(object value)
        {
            DeleteRecipe(SelecedRecipe == null ? null : SelecedRecipe.PPID);
        }

        private RecipeNewWindow rWin = null;
        private void New(object value)
        {
            // The handler gets the selected folder's Path, or an empty string when the selection
            // is a recipe or absent.
            if (!CreateNewByDefaultWay && CreateNewPecipeHandler != null)
            {
                string ppath = selectItem == null ? "" : selectItem.TreeType == 1 ? selectItem.Path : "";
                CreateNewPecipeHandler(this, ppath);
            }
            else
            {
                rWin = new RecipeNewWindow("");
                rWin.Owner = Application.Current.MainWindow;
                // RecipeState is New while the dialog is open and becomes Blank after the user
                // accepts.
                this.RecipeState = RecipeState.New;
                if (rWin.ShowDialog() != true)
                    return;
                this.RecipeState = RecipeState.Blank;
                if (RecipeList.ToList().Exists(w => w.PPID.ToLower() == rWin.Item.PPID.ToLower()))
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceSameRecipe"));
                    return;
                }

                string ppath = selectItem == null ? "" : selectItem.TreeType == 1 ? selectItem.Path : "";
                if (_recipeExtension != null)
                {
                    // The extension can veto the name and parent path before anything is created.
                    if (!_recipeExtension.New(rWin.Item.PPID, ppath)) return;
                }
                NewRecipe(rWin.Item.PPID, rWin.Item.Comment);
            }
        }

        /// <summary>
        /// Changes the PPID shown in the last dialog opened by New; rWin keeps a reference to that
        /// window.
        /// </summary>
        public void UpdateNewWindow(string str)
        {
            if (rWin != null)
            {
                rWin.UpdatePPID(str);
            }
        }

        public RecipeState RecipeState
        {
            get;
            set;
        }
        private void Open(object oRecipe)
        {
            OpenRecipe(SelecedRecipe == null ? "" : SelecedRecipe.PPID);
        }

        public IEventAggregator EventAggregator { get; set; }
        /// <summary>
        /// Passes a non-null value, so the recipe is applied synchronously on the calling thread.
        /// </summary>
        public void Apply()
        {
            bool value = true;
            Apply(value);
        }
        /// <summary>
        /// Clears the applied name in memory only; nothing is written and no RecipeChanged is
        /// published.
        /// </summary>
        public void EmptyingCurrentRecipe()
        {
            _recipe.CurrentRecipeName = null;
        }
        private void Apply(object value)
        {
            // A null parameter, as from a command with no parameter, applies on a background task;
            // any other value applies in place.
            if (value == null)
            {
                Task.Factory.StartNew(() =>
                {
                    GetCurrentUserRight();
                    ApplyRecipe(SelecedRecipe == null ? "" : SelecedRecipe.PPID);
                });
            }
            else
            {
                GetCurrentUserRight();
                ApplyRecipe(SelecedRecipe == null ? "" : SelecedRecipe.PPID);
            }
        }

        /// <summary>
        /// Recreates every subfolder and copies every file, overwriting existing ones. Each
        /// destination is made by replacing srcPath with desPath in the source path, so
        /// root\A\p.xml copied to root\B becomes root\B\p.xml.
        /// </summary>
        private void CopyDirectory(string srcPath, string desPath)
        {
            if (!Directory.Exists(desPath)) Directory.CreateDirectory(desPath);
            foreach (string dirpath in Directory.GetDirectories(srcPath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dirpath.Replace(srcPath, desPath));
            foreach (string filepath in Directory.GetFiles(srcPath, "*.*", SearchOption.AllDirectories))
                File.Copy(filepath, filepath.Replace(srcPath, desPath), true);
        }

        public void OpenSelectedRecipe()
        {
            Open();
        }
        /// <summary>
        /// Runs in this order: component New (a failure aborts before any change), the edit path,
        /// the list and tree entries, each tab's New, then selection, opening and the item-level
        /// component call. IsHaveCreate stays false until the first save, so writes before then
        /// leave the new recipe out of the stored list.
        /// </summary>
        public void NewRecipe(string recipeName, string comment)
        {
            RecipeItem newItem = new RecipeItem() { PPID = recipeName, Comment = comment, IsHaveCreate = false,CreateTime=DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            try
            {
                RecipeComponent?.New(recipeName, comment);
            }
            catch (Exception ex)
            {
                MessageBox.Show("执行New接口异常" + ex.Message);
                return;
            }
            //改变当前编辑的配方文件路径
            CurRecipePath = selectItem == null ? Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, newItem.PPID) : selectItem.TreeType == 1 ? Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.Path, newItem.PPID) : Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.ParentNode == null ? "" : selectItem.ParentNode.Path, newItem.PPID);
            Recipes recipe = _paramList.GetParameter<Recipes>();
            RecipeTreeNode pnode = selectItem == null ? null : selectItem.TreeType == 1 ? selectItem : (selectItem.ParentNode == null ? null : selectItem.ParentNode);
            newItem.ParentPath = pnode == null ? "" : pnode.Path;
            recipe.Items.Add(newItem);
            RecipeList.Add(newItem);

            RecipeTreeNode tn = new RecipeTreeNode()
            {
                DisplayName = newItem.PPID,
                ParentNode = pnode,
                TreeType = 0,
                Item = newItem,
                Path = NewRecipeTree(newItem),
                IsSaved = false,
                Icon = "pack://application:,,,/ZalmeFen.Controls.UIControl;component/Icon/excel-5.png",
                CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            tn.Item = newItem;

            AddtoRecipeTreeNodeList(tn);

            DoTab(s =>
            {
                s.TabModel.New(newItem);
            });

            SelecedRecipe = newItem;
            OpenNewRecipe(SelecedRecipe.PPID);

            try
            {
                if (_irecipe != null)
                {
                    _irecipe.New(newItem);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("执行New(RecipeItem)接口异常" + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Builds the node's relative path: an empty ParentPath gives R2, and ParentPath Line1
        /// gives Line1\R2.
        /// </summary>
        private string NewRecipeTree(RecipeItem newItem)
        {
            string path = "";
            if (newItem.ParentPath == "")
                path = newItem.PPID;
            else
                path = newItem.ParentPath + "\\" + newItem.PPID;
            return path;
        }

        /// <summary>
        /// Saves only while a recipe is open, meaning an edit path is set. It runs the component
        /// Save, marks the recipe created, writes the list, creates the folder and writes each tab.
        /// It then runs the after-save hook, and when the saved recipe is the applied one it
        /// refreshes RecipeParameters and publishes RecipeChanged.
        /// </summary>
        public void SaveRecipe()
        {
            try
            {
                if (string.IsNullOrEmpty(_curRecipePath)) return;
                // A folder selected after opening clears SelecedRecipe; the open recipe is saved.
                if (SelecedRecipe == null) SelecedRecipe = _openItem;
                try
                {
                    // A component exception aborts the save before anything is written.
                    if (_irecipe != null)
                    {
                        _irecipe.Save(SelecedRecipe.PPID);
                        SelecedRecipe.IsHaveCreate = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("执行Save接口异常" + ex.Message);
                    return;
                }
                // The recipe counts as created before the list is written, so a first save lists it.
                if (SelecedRecipe != null)
                    SelecedRecipe.IsHaveCreate = true;
                try
                {
                    if (_recipe != null)
                    {
                        _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                        _recipe.Write();
                    }
                    if (!Directory.Exists(_curRecipePath)) Directory.CreateDirectory(CurRecipePath);
                    DoTab(w =>
                    {
                        w.TabModel.Write();
                    });
                }
                catch (Exception ex)
                {
                    // If writing the list or a tab fails, the whole recipe folder is deleted,
                    // discarding the tab files already written.
                    Directory.Delete(CurRecipePath, true);
                    MessageBox.Show("写入配方文件异常" + ex.Message);
                }
                if (_irecipe != null)
                {
                    _irecipe.AfterSaveRecipeXml(SelecedRecipe != null ? SelecedRecipe.PPID : null);
                    // CreateTime and the info text are refreshed only when a component is set.
                    SelecedRecipe.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // Searches only top-level nodes, matching a Path equal to the PPID, so only a
                    // recipe directly under the root is marked saved here.
                    RecipeTreeNode treeNode = RecipeTreeNodeList.FirstOrDefault(s => s.Path == SelecedRecipe.PPID);
                    if (treeNode != null)
                    {
                        treeNode.IsSaved = true;
                    }

                    RichText = _selectedRecipe.PPID + "\r\n" + _selectedRecipe.Comment + "\r\n" + _selectedRecipe.CreateTime;
                }

                // A successful save creates the folder, which turns TrySave on and enables Apply.
                TrySave = Directory.Exists(CurRecipePath);
                if (_recipe.CurrentRecipeName == SelecedRecipe.PPID)
                {
                    _recipeParameters.Clear();
                    foreach (var recipeItem in RecipeItemList)
                    {
                        if (BeforeDoTabHandler != null)
                        {
                            if (BeforeDoTabHandler(recipeItem))
                            {
                                _recipeParameters.Add(recipeItem.TabModel.Parameter.Clone());
                            }
                        }
                        else
                        {
                            _recipeParameters.Add(recipeItem.TabModel.Parameter.Clone());
                        }
                    }
                    var eventAggregator = EventAggregator;
                    eventAggregator?.Publish(new RecipeChanged
                    {
                        RecipeName = SelecedRecipe.PPID
                    });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// With an extension set, asks it about each node's visibility, passing the chain of names
        /// from the root down to that node plus the node's Item. For example, R3 in Line1\Sub gets
        /// Line1, Sub and R3. Any exception ends the pass silently.
        /// </summary>
        public void ReloadRecipeNodeList()
        {
            try
            {
                foreach (RecipeTreeNode item in RecipeTreeNodeList)
                {
                    List<string> parentNodes = new List<string>();

                    if (_recipeExtension != null)
                    {
                        parentNodes.Add(item.DisplayName);
                        item.Visibility = _recipeExtension.GetRecipeVisibility(parentNodes, item.Item) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    }
                    ReloadRecipeNodeListNext(parentNodes, item.Children);

                }
            }
            catch (Exception)
            {

            }

        }

        private void ReloadRecipeNodeListNext(List<string> parentNodes, ObservableCollection<RecipeTreeNode> nodes)
        {
            if (nodes != null && nodes.Count > 0)
            {
                foreach (RecipeTreeNode item in nodes)
                {
                    List<string> parentNodes2 = new List<string>();
                    // Each child gets its own copy of the name chain, so siblings never see each
                    // other's names.
                    parentNodes2.AddRange(parentNodes);

                    if (_recipeExtension != null)
                    {
                        parentNodes2.Add(item.DisplayName);
                        item.Visibility = _recipeExtension.GetRecipeVisibility(parentNodes2, item.Item) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    }
                    ReloadRecipeNodeListNext(parentNodes2, item.Children);
                }
            }
        }

        /// <summary>
        /// Both flags start true, and the role's entry for the node's name overrides each flag it
        /// sets. While either flag is still true, the parent's result is folded in, so a hidden or
        /// disabled ancestor passes that down. For example, a hidden folder Line1 makes R1 inside
        /// it come out enabled but not visible.
        /// </summary>
        private Tuple<bool, bool> RecurseGetUserRight(RecipeTreeNode node)
        {
            bool enableFlag = true;
            bool visibleFlag = true;
            Tuple<bool?, bool?> tmpTuple = null;
            if (_userManager.CurrentRoleId.HasValue)
            {
                if (_userManager.CurrentRoleId.HasValue)
                {
                    tmpTuple = _userManager.GetRightById(node.DisplayName, _userManager.CurrentRoleId.Value);
                }
            }
            if (tmpTuple != null)
            {
                if (tmpTuple.Item1.HasValue) enableFlag = tmpTuple.Item1.Value;
                if (tmpTuple.Item2.HasValue) visibleFlag = tmpTuple.Item2.Value;

                if (enableFlag || visibleFlag)
                {
                    if (node.ParentNode != null)
                    {
                        Tuple<bool, bool> parentTuple = RecurseGetUserRight(node.ParentNode);
                        if (parentTuple != null)
                        {
                            if (!parentTuple.Item1) enableFlag = parentTuple.Item1;
                            if (!parentTuple.Item2) visibleFlag = parentTuple.Item2;
                        }
                    }
                }
            }

            if (enableFlag || visibleFlag)
            {
                if (node.ParentNode != null)
                {
                    Tuple<bool, bool> parentTuple = RecurseGetUserRight(node.ParentNode);
                    if (parentTuple != null)
                    {
                        if (!parentTuple.Item1) enableFlag = parentTuple.Item1;
                        if (!parentTuple.Item2) visibleFlag = parentTuple.Item2;
                    }
                }
            }

            return new Tuple<bool, bool>(enableFlag, visibleFlag);
        }

        /// <summary>
        /// Refuses to rename the applied recipe; silent only suppresses that message, not the
        /// dialog. The item and node take the new name first, and the folder is moved after that.
        /// The list is written only when the old folder existed.
        /// </summary>
        public void RenameRecipe(string recipeName, bool silent = false)
        {

            if (string.IsNullOrEmpty(recipeName)) return;
            RecipeItem oldItem = RecipeList.ToList().Find(w => w.PPID == recipeName);
            if (oldItem == null)
            {
                MessageBox.Show(LangGet.GetMessage("TheSelectedFormulaIsEmpty"));
                return;
            }
            string oldPPID = oldItem.PPID;//重命名前名称
            if (oldPPID == _recipe.CurrentRecipeName)
            {
                if (!silent)
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceSameRecipe"), "", "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
                return;
            }


            RecipeNewWindow nWin = new RecipeNewWindow(oldItem);
            nWin.Owner = Application.Current.MainWindow;
            if (nWin.ShowDialog() != true)
                return;

            if (RecipeList.ToList().Exists(w => w.PPID.ToLower() == nWin.Item.PPID.ToLower()))
            {
                MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceSameRecipe"));
                return;
            }

            //插入当前选择配方名称重命名前名称
            string newName = nWin.Item.PPID;
            oldItem.PPID = nWin.Item.PPID;
            // Relies on the selected node being the renamed recipe's node, since Rename passes
            // SelecedRecipe, which the selection sets. Any other selection leaves this null, and
            // the next line throws.
            RecipeTreeNode recipeTreeNode = selectItem == null ? null : selectItem.TreeType == 0 ? selectItem : null;
            recipeTreeNode.DisplayName = newName;
            recipeTreeNode.Path = recipeTreeNode.ParentNode == null ? newName : recipeTreeNode.ParentNode.Path + "\\" + newName;
            recipeTreeNode.Name = newName;
            recipeTreeNode.RaisePropertyChanged("DisplayName");
            SelectItem = recipeTreeNode;

            var oldFile = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, oldItem.ParentPath, oldPPID);
            if (Directory.Exists(oldFile))
            {
                try
                {
                    // The folder is moved after the item and the node already carry the new name.
                    // If the move fails, both take the old name back and the list is not written.
                    Directory.Move(oldFile, Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, oldItem.ParentPath, newName));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    oldItem.PPID = oldPPID;
                    recipeTreeNode.DisplayName = oldPPID;
                    recipeTreeNode.Path = recipeTreeNode.ParentNode == null ? oldPPID : recipeTreeNode.ParentNode.Path + "\\" + oldPPID;
                    recipeTreeNode.Name = oldPPID;
                    recipeTreeNode.RaisePropertyChanged("DisplayName");
                    return;
                }

                //获取真实RecipeItem
                if (oldItem != null)
                {
                    oldItem.IsHaveCreate = true;
                    if (_recipe != null)
                    {
                        _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                        _recipe.Write();
                    }
                }
            }
        }
        public void DeleteRecipe(string recipeName, bool silent = false)
        {

            if (string.IsNullOrEmpty(recipeName)) return;
            RecipeItem item = RecipeList.ToList().Find(w => w.PPID == recipeName);
            if (item == null) return;

            // The applied recipe cannot be deleted. silent suppresses the refusal message and the
            // confirmation question.
            if (recipeName == _recipe.CurrentRecipeName)
            {
                if (!silent)
                {
                    MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceRecipeConnotDelete"), "", "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
                }
                return;
            }

            if (_recipeExtension != null)
            {
                if (!_recipeExtension.Delete(recipeName, item.ParentPath))
                {
                    return;
                }
            }

            // The extension can veto the delete before the node is looked up; a recipe with no
            // node in the tree is left alone.
            RecipeTreeNode treeNode = FindNode(RecipeTreeNodeList, item);
            if (treeNode == null)
            {
                return;
            }
            if (silent || MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceIsDeleteSelecteRecipe"), "", "", MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.None) == MessageBoxResult.Yes)
            {
                try
                {

                    var delFile = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, item.ParentPath, recipeName);
                    if (Directory.Exists(delFile))
                    {
                        // Directory.CreateDirectory on an existing folder returns its
                        // DirectoryInfo, so this branch runs whenever the folder exists. The
                        // component's Delete runs before the folder is removed.
                        if (Directory.CreateDirectory(delFile) != null)
                        {
                            if (_irecipe != null)
                            {
                                _irecipe.Delete(item.PPID);
                            }
                            Directory.Delete(delFile, true);
                        }
                    }



                    RecipeList.Remove(item);

                    if (treeNode != null && treeNode.ParentNode != null)
                    {
                        treeNode.ParentNode.Children.Remove(selectItem);
                        RecurseDeleteEmptyFile(treeNode);
                    }
                    else
                    {
                        RecipeTreeNodeList.Remove(treeNode);
                        DeleteControlRight(treeNode.DisplayName);
                    }
                    if (_recipe != null)
                    {
                        _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                        _recipe.Write();
                    }
                    if (_selectedRecipe == null)
                        selectItem = null;
                    // Reselects the applied recipe's node, then sets SelecedRecipe to the applied
                    // recipe when one is set.
                    ChangeSelectItem();

                    if (_recipe.CurrentRecipeName != null && _recipe.CurrentRecipeName != string.Empty)
                    {
                        SelecedRecipe = RecipeList.FirstOrDefault(w => w.PPID == _recipe.CurrentRecipeName);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(Application.Current.MainWindow, ex.Message);
                }
            }

        }

        /// <summary>
        /// A top-level node is removed from the root list and its rights are deleted. For a nested
        /// node whose parent lists exactly one child, the matching folder on disk is removed. The
        /// node is then taken out of its parent's Children and its rights are deleted.
        /// </summary>
        private void RecurseDeleteEmptyFile(RecipeTreeNode node)
        {
            if (node != null)
            {
                if (node.ParentNode == null)
                {
                    RecipeTreeNodeList.Remove(node);
                    DeleteControlRight(node.DisplayName);
                }
                else
                {
                    if (node.ParentNode.Children.Count == 1)
                    {
                        var delFile = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, node.ParentNode.Path, node.DisplayName);
                        if (Directory.Exists(delFile))
                        {
                            if (Directory.CreateDirectory(delFile) != null)
                            {
                                Directory.Delete(delFile, true);
                            }
                        }
                        RecipeTreeNodeList.Remove(node);
                        DeleteControlRight(selectItem.DisplayName);
                    }
                    node.ParentNode.Children.Remove(node);
                    DeleteControlRight(node.DisplayName);
                }
            }
        }

        /// <summary>
        /// Finds the recipe by exact PPID in RecipeList, selects it, marks it open and points the
        /// tabs at its folder. Each tab then reads from disk, and the component is told whether
        /// this recipe is also the applied one. A component exception stops before the tab refresh
        /// below.
        /// </summary>
        public void OpenRecipe(string recipeName)
        {
            if (string.IsNullOrEmpty(recipeName)) return;
            RecipeItem item = RecipeList.ToList().Find(w => w.PPID == recipeName);
            if (item == null) return;
            SelecedRecipe = item;//选中状态的配方
            IsItemOpen = true;//配方处于打开状态
            _openItem = item;
            CurRecipePath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, item.ParentPath, item.PPID);
            TrySave = Directory.Exists(CurRecipePath);
            DoTab(s => s.TabModel.Read());
            try
            {
                if (_irecipe != null) _irecipe.Open(item.PPID, recipeName == _recipe.CurrentRecipeName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("执行Open接口异常" + ex.Message);
                return;
            }

            //强制刷新配方，绝对有效~
            if (SelectedItem != null)
            {
                // Clearing SelectedItem and setting it back to the same tab makes the bound view
                // reload the visible tab from its freshly read model.
                int index = RecipeItemList.IndexOf(SelectedItem);
                SelectedItem = null;
                SelectedItem = RecipeItemList[index];
            }
        }

        /// <summary>
        /// Does what OpenRecipe does for a recipe just created by NewRecipe, but without selecting
        /// it or calling the component's Open; NewRecipe handles both.
        /// </summary>
        public void OpenNewRecipe(string recipeName)
        {
            if (string.IsNullOrEmpty(recipeName)) return;
            RecipeItem item = RecipeList.ToList().Find(w => w.PPID == recipeName);
            if (item == null) return;
            IsItemOpen = true;
            _openItem = item;
            CurRecipePath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, item.ParentPath, item.PPID);
            TrySave = Directory.Exists(CurRecipePath);
            DoTab(s => s.TabModel.Read());
            //强制刷新配方，绝对有效~
            if (SelectedItem != null)
            {
                int index = RecipeItemList.IndexOf(SelectedItem);
                SelectedItem = null;
                SelectedItem = RecipeItemList[index];
            }
        }

        public void OpenParameter(string pType)
        {
            // Picks the tab whose parameter type's full name equals pType; First throws when no
            // tab matches.
            RecipeItemViewModel item = RecipeItemList.First(w => w.TabModel.Parameter.GetType().FullName == pType);
            item.TabModel.Read();
        }


        /// <summary>
        /// Adds the copy beside the selected node and copies SelecedRecipe's folder content under
        /// the new name. For example, copying R1 in Line1 as R1b creates root\Line1\R1b with
        /// ParentPath Line1. CurRecipePath is set as in NewRecipe, and the copy becomes
        /// SelecedRecipe.
        /// </summary>
        public void CopyRecipe(string srecipe, string drecipe, string comment)
        {
            if (string.IsNullOrEmpty(srecipe)) return;
            RecipeItem item = RecipeList.ToList().Find(w => w.PPID == srecipe);
            if (item == null) return;

            RecipeItem copyItem = new RecipeItem() { PPID = drecipe, Comment = comment, CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            CurRecipePath = selectItem == null ? Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, copyItem.PPID) : selectItem.TreeType == 1 ? Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.Path, copyItem.PPID) : Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, selectItem.ParentNode == null ? "" : selectItem.ParentNode.Path, copyItem.PPID);
            RecipeList.Add(copyItem);


            var fpath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, item.ParentPath, item.PPID);//原地址
            var dpath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, SelecedRecipe.ParentPath, copyItem.PPID);//目标拷贝地址
            CopyDirectory(fpath, dpath);

            copyItem.ParentPath = selectItem.ParentNode != null ? selectItem.ParentNode.Path : "";
            string tBootPath = Path.Combine(copyItem.ParentPath, copyItem.PPID);
            RecipeTreeNode childTreeNode = new RecipeTreeNode()
            {
                DisplayName = copyItem.PPID,
                ParentNode = selectItem.ParentNode,
                Item = copyItem,
                TreeType = 0,
                Path = tBootPath,
                IsSaved = false,
                Icon = "pack://application:,,,/ZalmeFen.Controls.UIControl;component/Icon/excel-5.png"
            };
            childTreeNode.Item = copyItem;
            if (selectItem.ParentNode != null)
                selectItem.ParentNode.Children.Add(childTreeNode);
            else
                RecipeTreeNodeList.Add(childTreeNode);

            try
            {
                // The component receives the source item, the destination folder and the source
                // folder, after the disk copy is done.
                RecipeComponent?.Copy(item, dpath, fpath);
            }
            catch (Exception ex)
            {
                MessageBox.Show("执行Copy接口异常" + ex.Message);
                return;
            }
            SelecedRecipe = copyItem;

        }

        public void ApplyRecipe(string recipeName)
        {
            GetCurrentUserRight();//每次应用配方时需要检查是否有对应编辑用户组的编辑权限
            if (string.IsNullOrEmpty(recipeName)) return;
            RecipeItem item = RecipeList.ToList().Find(w => w.PPID == recipeName);
            if (item == null) return;
            if (_recipe != null && item != null)
            {
                bool flg = true;
                try
                {
                    // The component's Apply decides the outcome; without a component the apply
                    // always goes ahead.
                    if (_irecipe != null) flg = _irecipe.Apply(item.PPID);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("执行Apply接口异常" + ex.Message);
                    return;
                }
                _recipeParameters.Clear();
                // A rejected apply of the recipe that is already applied clears it, writes that,
                // and publishes RecipeChanged with a null name.
                if (!flg)
                {
                    if (_recipe.CurrentRecipeName == item.PPID)
                    {
                        _recipe.CurrentRecipeName = "";
                        _recipe.Write();
                        var eventAggregator = EventAggregator;
                        eventAggregator?.Publish(new RecipeChanged
                        {
                            RecipeName = null
                        });
                    }
                }
                else
                {

                    // Records the applied recipe and its folder, writes the list, clones each
                    // approved tab's parameter and publishes the new name. ChangeRecipeToCurrent
                    // then switches the open recipe to the applied one.
                    CurApplyRecipePath = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, item.ParentPath, item.PPID);
                    _recipe.CurrentRecipeName = item.PPID;
                    _recipe.Items = RecipeList.Where(w => w.IsHaveCreate).ToList();
                    _recipe.Write();

                    foreach (var recipeItem in RecipeItemList)
                    {
                        if (BeforeDoTabHandler != null)
                        {
                            if (BeforeDoTabHandler(recipeItem))
                            {
                                _recipeParameters.Add(recipeItem.TabModel.Parameter.Clone());
                            }
                        }
                        else
                        {
                            _recipeParameters.Add(recipeItem.TabModel.Parameter.Clone());
                        }
                    }

                    var eventAggregator = EventAggregator;
                    eventAggregator?.Publish(new RecipeChanged
                    {
                        RecipeName = item.PPID
                    });
                    ChangeRecipeToCurrent();//将打开配方切换为应用配方
                }
            }
            else
            {
                MessageBox.Show(Application.Current.MainWindow, LangGet.GetMessage("RecipeServiceNotSelecteRecipe"));
            }
        }

        /// <summary>
        /// With no node selected, rights are not restricted. Otherwise the node must come out both
        /// enabled and visible from RecurseGetUserRight.
        /// </summary>
        public bool GetCurrentUserRight()
        {
            if (selectItem != null)
            {
                Tuple<bool, bool> tuple = RecurseGetUserRight(selectItem);
                if (tuple != null)
                {
                    bool enableFlag = true;
                    bool visibilityFlag = true;
                    enableFlag = tuple.Item1;
                    visibilityFlag = tuple.Item2;
                    return enableFlag && visibilityFlag;
                }
            }
            return true;
        }

        //遍历当前
        public void ChangeSelectItem()
        {
            if (_recipe.CurrentRecipeName != null && _recipe.CurrentRecipeName != string.Empty)
            {
                for (int i = 0; i < RecipeTreeNodeList.Count; i++)
                {
                    RecipeTreeNode childNode = null;
                    //如果存在一个节点Name和Visibility与当前配方名相同，那么把这个节点选中
                    ForeachNodes(RecipeTreeNodeList[i], w => w.Visibility == System.Windows.Visibility.Visible && w.IsEnabled && w.DisplayName == _recipe.CurrentRecipeName, ref childNode);
                    if (childNode != null)
                    {
                        if (SelectItem != null)
                        {
                            SelectItem.IsSelected = false;
                        }
                        SelectItem = childNode;
                    }
                    //当前的用户看不到应用的配方，给用户提示
                    RecipeTreeNode tNode = null;
                    ForeachNodes(RecipeTreeNodeList[i], w => !GetVisibleUserRight(w) && w.DisplayName == _recipe.CurrentRecipeName, ref tNode);
                    if (tNode != null) MessageBox.Show(LangGet.GetMessage("RecipeServiceCurrentRecipeUserConnotVisible"), null, "", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);

                }
            }
            else
            {
                if (SelectItem != null)
                {
                    SelectItem.IsSelected = false;
                }
                SelectItem = null;
            }
        }

        /// <summary>
        /// Works like ForeachNotes with a caller-supplied test: depth-first, only childless nodes
        /// are tested, and the search stops at the first match.
        /// </summary>
        private void ForeachNodes(RecipeTreeNode recipeTreeNode, Predicate<RecipeTreeNode> match, ref RecipeTreeNode refRecipeTreeNode)
        {
            if (recipeTreeNode == null) return;
            if (recipeTreeNode.Children.Count == 0 && match(recipeTreeNode))
            {
                refRecipeTreeNode = recipeTreeNode;
            }
            else
            {
                foreach (var item in recipeTreeNode.Children)
                {
                    ForeachNodes(item, match, ref refRecipeTreeNode);
                    if (refRecipeTreeNode != null) return;
                }
            }
        }

        /// <summary>
        /// Reads only the role's own visibility entry for the name, without ancestors; with no role
        /// or no entry, the result is true.
        /// </summary>
        private bool GetVisibleUserRight(string displayName)
        {
            Tuple<bool?, bool?> tmpTuple = null;//Enable,Visible
            if (_userManager.CurrentRoleId.HasValue)
            {
                if (_userManager.CurrentRoleId.HasValue)
                {
                    tmpTuple = _userManager.GetRightById(displayName, _userManager.CurrentRoleId.Value);
                }
            }
            if (tmpTuple != null)
            {
                bool visibleFlag = true;
                if (tmpTuple.Item2.HasValue) visibleFlag = tmpTuple.Item2.Value;
                return visibleFlag;
            }
            return true;
        }
        private bool GetVisibleUserRight(RecipeTreeNode node)
        {
            Tuple<bool, bool> tmpTuple = RecurseGetUserRight(node);
            if (tmpTuple != null)
            {
                return tmpTuple.Item2;
            }
            return true;
        }

        private bool GetEnableUserRight(RecipeTreeNode node)
        {
            Tuple<bool, bool> tmpTuple = RecurseGetUserRight(node);
            if (tmpTuple != null)
            {
                return tmpTuple.Item1;
            }
            return true;
        }

        /// <summary>
        /// 配方文件夹是否存在
        /// </summary>
        private bool IsFileExist()
        {
            // 找到指定的配方设置文件

            try
            {
                // Gives true only with both a selected recipe and a selected node, when
                // root\ParentPath\PPID exists. Exceptions while building the path give false.
                if (SelecedRecipe == null)
                {
                    return false;
                }

                if (selectItem != null)
                {
                    var path = Path.Combine(GlobalPathHelper.G_RecipeConfigurePath, SelecedRecipe.ParentPath, SelecedRecipe.PPID);
                    return Directory.Exists(path);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        public void VisibilityRecipe(string recipeName, System.Windows.Visibility visibility)
        {
            // Matches only top-level nodes, by DisplayName.
            RecipeTreeNode item = RecipeTreeNodeList.FirstOrDefault(p => p.DisplayName == recipeName);
            if (item != null)
            {
                item.Visibility = visibility;
                if (item.Children.Count > 0)
                {
                    VisibilityChildrenTreeNode(item.Children.ToList(), visibility);
                }
            }
        }

        private void VisibilityChildrenTreeNode(List<RecipeTreeNode> recipeTreeNodeList, System.Windows.Visibility visibility)
        {
            foreach (RecipeTreeNode item in recipeTreeNodeList)
            {
                item.Visibility = System.Windows.Visibility.Visible;
                if (item.Children.Count > 0)
                {
                    VisibilityChildrenTreeNode(item.Children.ToList(), visibility);
                }
            }
        }

    }
}
