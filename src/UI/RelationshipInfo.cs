/*
 * Gathers what the relationship form shows for one character. UIRelationship.UpdateRelationship
 * reads the sprites, the texts, both lists and FavValue; it does not read IsLover or Level.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Fenratro.UI
{
    public class RelationshipInfo {
        //左边图片
        public Sprite CommunityAttribute;
        //角色名字
        public string CommunityName;
        //圓形小圖
        public Sprite CommunityHead;
        //是否為情人
        public bool IsLover;
        //角色介绍
        public string CommunityIntroduction;
        //喜好列表
        public List<FavItemInfo> FavItemInfos;
        //説明列表
        public List<FavLevelInfo> FavLevelInfos;
        //当前关系优化度
        public float FavValue;
        //当前关系等级
        public int Level;

    }
}
