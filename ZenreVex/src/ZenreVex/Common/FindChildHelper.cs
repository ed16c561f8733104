/*
 * Depth-first searches of the visual tree below a parent. The generic FindChild returns the first
 * descendant of type T, matching by Name when one is given. The non-generic version returns the
 * first element whose Name matches, the parent included, and returns null for an empty name. It
 * applies templates along the way so that templated parts exist before their children are counted.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public class FindChildHelper
    {
        #region Compiled Code
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject {
         if (parent == null) return null;
         T foundChild = null;
         int childrenCount = VisualTreeHelper.GetChildrenCount(parent);    
         for (int i = 0; i < childrenCount; i++) {       

               DependencyObject child = VisualTreeHelper.GetChild(parent, i);       
               if (child is T) {         

                     // With no name, the first child of type T in visit order wins, and its own
                     // subtree isn't searched.
                     if (string.IsNullOrEmpty(childName)) {           
                           foundChild = (T)child;          
                           break;       
                     }  else {                     
                           FrameworkElement frameworkElement = child as FrameworkElement;       
                           if (frameworkElement != null && frameworkElement.Name == childName) {           
                                foundChild = (T)child;
                                break;
                           }
                           // A T whose name differs is still descended into, so a matching element
                           // nested inside another T is found.
                           foundChild = FindChild<T>(child, childName);
                           if (foundChild != null) break;
                    }            
              } else {

                     foundChild = FindChild<T>(child, childName);           
                     if (foundChild != null) break;       
               }   
         }
         return foundChild;
         }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DependencyObject FindChild(DependencyObject parent, string name){
         if (parent == null) return null;
         if (string.IsNullOrEmpty(name)) return null;    
         if (parent is FrameworkElement && ((FrameworkElement)parent).Name == name) return parent;     
         DependencyObject foundChild = null;    
         // ApplyTemplate builds the control's template tree first; without it, a control that
         // hasn't been templated yet reports no visual children.
         if (parent is FrameworkElement) ((FrameworkElement)parent).ApplyTemplate();     
         int childrenCount = VisualTreeHelper.GetChildrenCount(parent);    
         for (int i = 0; i < childrenCount; i++) {       
               foundChild = FindChild(VisualTreeHelper.GetChild(parent, i), name);       
               if (foundChild != null) break;   
         }  
         return foundChild;
        }
        #endregion
    }
}
