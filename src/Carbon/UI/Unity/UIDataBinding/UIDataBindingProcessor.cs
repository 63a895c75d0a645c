namespace Carbon.UI.Unity
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Carbon.Core;
  using Carbon.Core.Collections;

  /// <summary>
  /// Defines a collection of UIModelData bindings in a tree of component views.
  /// </summary>
  public class UIDataBindingProcessor
  {
    #region Variables
    /// <summary>
    /// The pass through response path for the data.
    /// </summary>
    private static Collection<Name> sPathScratchPad = new Collection<Name>(15);
    private static Collection<Name[]> sGroupScratchPad = new Collection<Name[]>(2);
    #endregion
    #region Properties
    /// <summary>
    /// This is where we link to our model heirarchy.
    /// </summary>
    public UIDataBindingProcessor Parent { get; protected set; }

    /// <summary>
    /// Name of the property we represent.
    /// </summary>
    public Name Path { get; protected set; }

    /// <summary>
    /// Data paths that end their property path here.
    /// </summary>
    public Dictionary<Name, UIDataBindingProcessor> SubPaths { get; protected set; }
    
    /// <summary>
    /// Bindings that end up at this node.
    /// </summary>
    public Collection<UIDataBindingGroup> Bindings { get; protected set; }
    #endregion
    #region Constructor/Destructor
    /// <summary>
    /// <para>
    /// Root constructor.
    /// </para>
    /// </summary>
    public UIDataBindingProcessor()
      :this(UIData.StringToName("root"),null)
		{
		}

    //-------------------------------------------------------------------------------------------
    /// <summary>
    /// <para>
    /// Constructor.
    /// </para>
    /// </summary>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    public UIDataBindingProcessor(Name path, UIDataBindingProcessor parent)
    {
      Parent = parent;
      Path = path;
    }
    #endregion
    #region Operations
    /// <summary>
    /// Process the model tree based on the model data given.
    /// </summary>
    /// <param name="rootData"></param>
    public void Update(UIData rootData)
    {
      // A null root ends the walk. Nodes below a missing property are not updated and keep their
      // previous data.
      if (rootData == null) return;

      if (Bindings != null)
      {
        // Update our bindings with the given data.
        foreach (var binding in Bindings)
          binding.Update(binding.Owner, rootData);
      }

      if (SubPaths != null)
      {
        // Recurse down the tree of bindings.
        foreach (var path in SubPaths)
        {
          // Each child node receives the value of its own property on this node's data. A missing
          // property passes null and stops that branch.
          var withinData = rootData.GetProperty(path.Key);

          path.Value.Update(withinData == null ? null : withinData.Data);
        }
      }
    }

    /// <summary>
    /// Remove the collection from our processing tree.
    /// </summary>
    /// <param name="binding"></param>
    public bool Remove(UIDataBindingData binding)
    {
      // Detaches each group from whichever node holds it and clears Processor so a later Add
      // starts clean.
      foreach (var dataBindingGroup in binding)
      {
        if (dataBindingGroup.Processor != null)
        {
          dataBindingGroup.Processor.Remove(dataBindingGroup);
          dataBindingGroup.Processor = null;
        }
      }
      return true;
    }
    /// <summary>
    /// Remove the group from this node.
    /// </summary>
    /// <param name="group"></param>
    protected bool Remove(UIDataBindingGroup group)
    {
      // Returns false when this node never received any bindings.
      return Bindings != null && Bindings.Remove(group);
    }

    /// <summary>
    /// Build our processing tree inserting this bindings data into our trees.
    /// Path format: "foo.bar.xyzzi.0"
    /// </summary>
    /// <param name="binding"></param>
    public void Add(UIDataBindingData binding)
    {  // We want to put something of the form "../../yobaby" in our GroupScratch Pad because we want
       // all of our groups to know they've got to go up two levels before looking for the data. For 
       // instance a list button needs to have the list context for the index, but the enabled 
       // state needs to be associated with the button container, so the groups will be re-resolved
       // For each group we get something like that as a precursor to their actual path.
       // We still want to interject this tree reference at every node within this bindings data.
      sPathScratchPad.Clear();

      // Walks from the owner up through its ancestors, collecting their paths as a prefix.
      var toProcess = binding.Owner;
      // We're grabbing our parents list of properties to prepend to our path
      // which ends up being the same as resolving it immediately.
      if (binding.Context != UIDataBindingData.ContextType.GameRoot)
      {
        while (toProcess != null)
        {
          if (toProcess.HasDataBindings())
          {
            var parentBinding = toProcess.DataBindingData;

            // Inserting at index 0 puts farther ancestors first. With owner path "b" and parent
            // path "a", the prefix becomes a.b.
            if (parentBinding.SplitPath != null && parentBinding.SplitPath.Length > 0)
              sPathScratchPad.InsertRange(0, parentBinding.SplitPath);

            // An Explicit context ends the walk, so nothing above this component is prepended.
            if (parentBinding.Context == UIDataBindingData.ContextType.Explicit)
              break;
          }
          toProcess = toProcess.ParentComponent;
        }
      }
      foreach (var bindingGroup in binding)
      {
        // The group's own segments go after the shared ancestor prefix.
        if (bindingGroup.SplitPath != null && bindingGroup.SplitPath.Length > 0)
          sPathScratchPad.AddRange(bindingGroup.SplitPath);

        Add(bindingGroup, sPathScratchPad, 0);

        // Pops exactly the segments just appended. With prefix [a,b] and group [c,d], the path
        // goes to [a,b,c,d] and back to [a,b], so the next group sees the same prefix. The scratch
        // pad is static, so Add must not be re-entered while this runs.
        if (bindingGroup.SplitPath != null && bindingGroup.SplitPath.Length > 0)
          for (var index = 0; index < bindingGroup.SplitPath.Length; ++index)
            sPathScratchPad.RemoveAt(sPathScratchPad.Count - 1);
      }
    }

    /// <summary>
    /// Recursive add for an individual binding group.
    /// </summary>
    /// <param name="binding"></param>
    /// <param name="path"></param>
    /// <param name="index"></param>
    public void Add(UIDataBindingGroup binding, Collection<Name> path, int index)
    {
      // index is the next segment to consume. Once every segment is consumed, this node is where
      // the group belongs.
      if (index < path.Count)
      {
        var currentPath = path[index];
        ++index;
        // "" and "." are the same, self-referential
        if ((currentPath == UIData.kSelfPath) || (currentPath == Name.Empty))
        {
          // this one is easy, just recurse.
          Add(binding, path, index);
          // Returns straight away because the recursive call already placed the group.
          return;
        }
        else if (currentPath == UIData.kParentPath)
        {
          // Parent selector
          Parent.Add(binding, path, index);
        }
        else
        {
          if (SubPaths == null)
            SubPaths = new Dictionary<Name, UIDataBindingProcessor>();

          UIDataBindingProcessor subPath;
          
          // An existing child is reused, so groups sharing a path prefix share nodes and property
          // lookups.
          if (!SubPaths.TryGetValue(currentPath, out subPath))
          {
            subPath = new UIDataBindingProcessor(currentPath, this);
            SubPaths.Add(currentPath, subPath);
          }

          subPath.Add(binding, path, index);
        }
      }
      else
      {
        // Records the owning node so Remove(UIDataBindingData) can detach the group later.
        binding.Processor = this;

        if (Bindings == null)
          Bindings = new Collection<UIDataBindingGroup>();

        Bindings.Add(binding);
      }
    }
    #endregion
  }
}
