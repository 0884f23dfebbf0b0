/*
 * Keeps an open world around the player bounded by filling strips of content ahead of it and then
 * shifting the content back toward the origin. Each frame, Update first lets GetPlane re-centre
 * the 3x3 grid of ground planes through Set. Once the player passes a third of the placement
 * half-width, Update widens the bounds along the direction of travel and has InitiateObj fill the
 * new x strip and then the new z strip with copies of tagged templates. It then destroys copies
 * left behind and shifts tagged objects back with Normalize. The bounds x1, x2, z1, z2 and the
 * offsets dx, dz are shared fields that StandObject and StandObject2 read, so they must be set
 * before each InitiateObj call.
 */
using UnityEngine;

public class GameSpace3 : MonoBehaviour {
   // Create private references only
 
   private float x1 = - 250;                    // Границы зоны размещения
   private float x2;                    // Границы зоны размещения
   /// <summary>
   /// Divides both the copy count and the cell count in StandObject and StandObject2 while startset
   /// is true.
   /// </summary>
   private int progr = 5;             // Прогреcc материка (на сколько частей делить k, первоначально)
   /// <summary>
   /// Never assigned in this class, so they stay 0 and dx, dz are simply the player's own x and z
   /// each frame.
   /// </summary>
   private float x0, z0;

   private float dx, dz;             // Движение игрока в текущем кадре
   private float radius;             // Зона видимости 
   private float x11;                // Единица длины с округлением в большую сторону
   private float z1, z2;             // Границы зоны размещения
   /// <summary>
   /// Zero, so every "+ x2*koef_empt" style term in Update adds nothing and strip bounds come only
   /// from the old edge and dx or dz.
   /// </summary>
   private float koef_empt = 0.0f;   // Доля растягивания новых плоскостей
   /// <summary>
   /// Passed to Instantiate, then overwritten right after the spawn, so the y used at instantiation
   /// is whatever the previous placement left.
   /// </summary>
   private float inty;               // высота размещения объекта
   private float TerrY;              // Высота рельефа объекта 
   private GameObject[] Monster;     // Ссылка на объекты в полосе добавления
   /// <summary>
   /// When true, counts are divided by progr and InitiateObj(2) also places enemies.
   /// </summary>
   private bool startset;            // Первый запуск скрипта 
   bool t1 = false;                  // Первое включение кадра истории
   float h;                          // Высота уровня моря
   /// <summary>
   /// Spacing between plane centres that Set uses to lay Plane2..Plane9 around Plane.
   /// </summary>
   private float width = 300;
   /// <summary>
   /// k is copies per enemy template and s per decor template, both chosen in Start; set records
   /// Set's last argument.
   /// </summary>
   private int k=2, s=2, set;

    private string curr_plane = "Plane";
    
   /// <summary>
   /// Only num 1 acts: it reads Plane's position and places the eight named neighbours on a
   /// 300-unit grid, e.g. Plane at (0,y,0) puts Plane3 at (300,y,300) and Plane7 at (-300,y,-300).
   /// Each is looked up by name on every call, so a missing one makes Find return null and the
   /// transform access throws.
   /// </summary>
   void Set(int num){                // Позиционирование и переименование плоскостей
      h = GameObject.Find("Plane").transform.position.y;
      float x = GameObject.Find("Plane").transform.position.x;
      float z = GameObject.Find("Plane").transform.position.z;
      if (num == 1) {
        GameObject.Find("Plane2").transform.position = new Vector3(x+width, h, z);
        GameObject.Find("Plane3").transform.position = new Vector3(x+width, h, z+width);
        GameObject.Find("Plane4").transform.position = new Vector3(x, h, z+width);
        GameObject.Find("Plane5").transform.position = new Vector3(x-width, h, z+width);
        GameObject.Find("Plane6").transform.position = new Vector3(x-width, h, z);
        GameObject.Find("Plane7").transform.position = new Vector3(x-width, h, z-width);
        GameObject.Find("Plane8").transform.position = new Vector3(x, h, z-width);
        GameObject.Find("Plane9").transform.position = new Vector3(x+width, h, z-width);

        set = num;
      }
   }
 
    /// <summary>
    /// Graphics levels 1/2/3 give 2/5/10 decor copies and FishCnt levels 1/2/3 give 2/5/7 enemy
    /// copies; any other value keeps the default 2. The square is then set to ±250 before the first
    /// fill.
    /// </summary>
    void Start () {
      if (Global.Graphics == 1) {
          s = 2;
      }
      if (Global.Graphics == 2) {
          s = 5;
      }
      if (Global.Graphics == 3) {
          s = 10;
      }
      if (Global.FishCnt == 1) {
         k = 2;
      }
      if (Global.FishCnt == 2) {
        k = 5;
      }
      if (Global.FishCnt == 3) {
        k = 7;
      }
      x2 = -x1;
      // Sets TerrY before any placement reads it.
      GetHeight(transform.position.x, transform.position.z);
      Set(1);
      x11 = x2;
      z1 = x1; z2 = x2;
      InitiateObj(2);
    }
	    
    void Update () {

        // Runs first so the plane grid follows the player before the bounds check.
        GetPlane();

      float x = transform.position.x;
      float z = transform.position.z;
      dx = x - x0; dz = z - z0;

      float e = 3;
      // With x2 = 250 and e = 3 this fires once |x| or |z| exceeds about 83.3, e.g. a player at
      // (90, 10).
      if (x > x2 / e || z > x2 / e || x < -x2 / e || z < -x2 / e){  
                                    // Упс, выходим за границы зоны размещения, 
                                    // Отъезжаем в сторону движения, приращиваем плоскости
                                    // Сохраняем прежний маштаб 
	
         // Такая же процедура в двух осяx циклично повторяем
         if (dx > 0) {
            // For the player at (90, 10): x1 = 250, x2 = 340, and z shifts to -240..260, so the
            // first fill covers x 250..340 across the whole z range.
            x1 = x2 + x2 * koef_empt;  
            x2 = x2 + dx + x2*koef_empt;
         }
         else {
            x2 = x1 + x1*koef_empt;  
            x1 = x1 + dx + x1*koef_empt;
         }

         z1 = z1+dz;  
         z2 = z2+dz;

         // Uses InitiateObj(2) only when motion is mostly toward negative z, otherwise
         // InitiateObj(0).
         if (Mathf.Abs(dz) > Mathf.Abs(dx)  && dz < 0) {
            InitiateObj(2);
         }
         else {
            InitiateObj(0);
         }  

         // Удаление лишних объектов

         Monster = GameObject.FindGameObjectsWithTag("Enemy");  

         // Copies whose name equals no template's name are destroyed once they lie more than 2*x11
         // behind the new leading edge; in the example that is x < 340 - 500 = -160. Template
         // names are searched again for every object.
         for (int i = 0; i < Monster.Length; i++) { 
                    bool t = false;
                    GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy_par");  
                    for (int j = 0; j < enemy.Length; j++) {
                        if (Monster[i].name == enemy[j].name) {
                            t = true;
                        }
                    }
                    if (t == false && dx > 0)
                     {
                  if (Monster[i].transform.position.x < x2 - 2*x11) {
                     Destroy(Monster[i]);
                  } 
                     }
                    if (t == false && dx < 0)
                {
                  if (Monster[i].transform.position.x > x1 + 2*x11) {
                     Destroy(Monster[i]);
                  } 
                }
         }	
         // The same rule applied to decor, matched against dec_par templates.
         Monster = GameObject.FindGameObjectsWithTag("decor"); 


         for (int i = 0; i < Monster.Length; i++) {
                    bool t = false;
                    GameObject[] dec= GameObject.FindGameObjectsWithTag("dec_par");  
                    for (int j = 0; j < dec.Length; j++) {
                        if (Monster[i].name == dec[j].name) {
                            t = true;
                        }
                    }
                    if (t == false && dx > 0)
                    {
                  if (Monster[i].transform.position.x < x2 - 2*x11) {
                     Destroy(Monster[i]);
                  }
                    }
                    if (t == false && dx < 0)
                {
                    if (Monster[i].transform.position.x > x1 + 2*x11) {
                     Destroy(Monster[i]);
                  }
                }
         }  

         // Restores the z bounds from before the x fill (back to -250..250 in the example), then
         // forms the z strip: z1 = 250, z2 = 260.
         z2 = z2  - dz;  
         z1 = z1 - dz;
         
         if (dz > 0) { 
            z1 = z2 + z2*koef_empt;
            z2 = z2+dz + z2*koef_empt;
         }
         else { 
            z2 = z1 + z1*koef_empt;
            z1 = z1+dz + z1*koef_empt;
         } 

         // The z strip spans the full square behind the new x edge: in the example x2 = 340 and x1
         // = 340 - 500 = -160.
         if (dx > 0) {
            x2 = x2 - x2*koef_empt;
            x1 = x2 - 2*x11;
         }
         else {
            x1 = x1-x1*koef_empt;
            x2 = x1 + 2*x11;
         }

         // In the example x motion dominates, so StandObject2 receives a z strip only 10 wide and
         // its width check (it must exceed 20) places nothing.
         if (Mathf.Abs(dz) < Mathf.Abs(dx)) {
            InitiateObj(2);
         } 
         else {
                InitiateObj(0);
             }

             // Удаление лишних объектов

        Monster = GameObject.FindGameObjectsWithTag("Enemy");  

         // The same cleanup along z; in the example, copies with z < 260 - 500 = -240 are
         // destroyed.
         for (int i = 0; i < Monster.Length; i++) { 
                    bool t = false;
                    GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy_par");  
                    for (int j = 0; j < enemy.Length; j++) {
                        if (Monster[i].name == enemy[j].name) {
                            t = true;
                        }
                    }
                    if (t == false && dz > 0)
                     {
                  if (Monster[i].transform.position.z < z2 - 2*x11) {
                     Destroy(Monster[i]);
                  } 
                     }
                    if (t == false && dz < 0)
                {
                  if (Monster[i].transform.position.z > z1 + 2*x11) {
                     Destroy(Monster[i]);
                  } 
                }
         }	
         Monster = GameObject.FindGameObjectsWithTag("decor"); 


         for (int i = 0; i < Monster.Length; i++) {
                    bool t = false;
                    GameObject[] dec= GameObject.FindGameObjectsWithTag("dec_par");  
                    for (int j = 0; j < dec.Length; j++) {
                        if (Monster[i].name == dec[j].name) {
                            t = true;
                        }
                    }
                    if (t == false && dz > 0)
                    {
                  if (Monster[i].transform.position.z < z2 -2*x11) {
                     Destroy(Monster[i]);
                  }
                    }
                    if (t == false && dz < 0)
                {
                    if (Monster[i].transform.position.z > z1 + 2*x11) {
                     Destroy(Monster[i]);
                  }
                }
         }  

     	 // Gives the z range its full width behind the new edge: z1 = 260 - 500 = -240.
     	 if (dz > 0) { 
                z1 = z2-2*x11;
            }
            else { 
                z2 = z1+2*x11;
            } 

         // Moves every object with these tags back by (dx, 0, dz), in the example by (90, 0, 10),
         // so the new strips sit at the edge of a square around the origin; ground planes tagged
         // plane1 move too.
         Normalize("Enemy", dx, dz);
      Normalize("diver", dx, dz);
      Normalize("arrow", dx, dz);
      Normalize("decor", dx, dz);
      Normalize("plane1", dx, dz);

        // Обнуляем смещения

       	x1 = -x11;     
        // Content is recentred, so the bounds return to ±x11 and the offsets are cleared until
        // next frame recomputes them.
        x2 = x11;    
        z1 = -x11;
        z2 = x11; 
        dx = 0; 
        dz = 0;
        
        x = transform.position.x;
        z = transform.position.z;
         GameObject[] enemy_star = GameObject.FindGameObjectsWithTag("enemy_par"); 

        // Every enemy template is demoted, then two are picked at random to stay templates for the
        // next fill; with only one, that one is picked alone. At least one enemy_rep object must
        // exist, or the indexing below throws.
        for (int i = 0; i < enemy_star.Length; i++) 
          {
            enemy_star[i].tag = "enemy_rep";
         }
      enemy_star = GameObject.FindGameObjectsWithTag("enemy_rep"); 
      enemy_star[Random.Range(0, enemy_star.Length)].tag = "enemy_par";
      enemy_star = GameObject.FindGameObjectsWithTag("enemy_rep"); 
      if (enemy_star.Length > 0) {
         enemy_star[Random.Range(0, enemy_star.Length)].tag = "enemy_par";
      }
      }  


      // Прорисовка подводных объектов 
      if (GameObject.Find("diver").transform.position.y > GameObject.Find("water_bottom").transform.position.y - 2.2f)    
      {
         // Runs every frame whether or not a shift happened: decor is hidden while the diver is
         // higher than 2.2 below water_bottom and shown otherwise.
         Monster = GameObject.FindGameObjectsWithTag("decor");
         for (int i = 0; i < Monster.Length; i++) {
            Monster[i].gameObject.GetComponent<Renderer>().enabled = false;
         }  
      }
      else  
         {
         Monster = GameObject.FindGameObjectsWithTag("decor");
         for (int i = 0; i < Monster.Length; i++) {
            Monster[i].gameObject.GetComponent<Renderer>().enabled = true;
         }  
      }  

    }  

/// <summary>
/// Walks dxx-sized cells with x in the outer loop, and each cell gets a copy with probability
/// (numline+1)/n until numline are placed. With n = (500/20)^2 = 625 and numline 5, the chance is
/// 6/625, about 1% per cell; with startset, numline becomes 5/5 = 1 and n = -5 + 125 = 120. n
/// always counts the full square, so a narrow strip gets few copies.
/// </summary>
void StandObject(int numline, GameObject obj, float minscale, float maxscale, float dxx) 
   { 
      int t = 0; 
      Quaternion rot = Quaternion.identity;  
      GameObject temp; float size;
      float n = (2*x11 / dxx) * (2*x11 / dxx); // количество объектов на зоне* коэффициент разреженности k
      if (startset == true) { 
         numline = numline / progr; 
         n = - progr + n / progr;
      }
   // Цикл по всем возможным точкам размещения объекта
   for(float gridposX = x1; gridposX < x2; gridposX += dxx)
   {
      for (float gridposZ = z1; gridposZ < z2; gridposZ += dxx)
      {
         if ((t < numline) && (Random.Range(0, n)<(numline+1))) {

            // Keeps the template's x and z tilt and randomises only the yaw.
            rot.eulerAngles = new Vector3(obj.transform.eulerAngles.x, Random.Range(0,360), obj.transform.eulerAngles.z);

            // The offset lies 10% to 90% into the cell, and |d|/d = ±1 turns it toward the motion
            // on an axis whose offset is nonzero. The branches never divide by a zero dx or dz;
            // with dz == 0 neither axis is turned.
            if (dz == 0) {
               temp = Instantiate(obj, new Vector3(gridposX+Random.Range(0.1f*dxx, 0.9f*dxx), inty, gridposZ + Random.Range(0.1f*dxx, 0.9f*dxx)), rot) as GameObject;
            }
            else {
               if (dx != 0) {
                  temp = Instantiate(obj, new Vector3(gridposX + Random.Range(0.1f*dxx, 0.9f*dxx)*Mathf.Abs (dx)/dx, inty, gridposZ + Random.Range(0.1f*dxx, 0.9f*dxx)*Mathf.Abs (dz)/dz), rot) as GameObject;
               }
               else {
                  temp = Instantiate(obj, new Vector3(gridposX + Random.Range(0.1f*dxx, 0.9f*dxx), inty, gridposZ + Random.Range(0.1f*dxx, 0.9f*dxx)*Mathf.Abs (dz)/dz), rot) as GameObject;
               }
            }
   
            size = Random.Range(minscale, maxscale); 
            temp.transform.localScale = temp.transform.localScale * size;

            GetHeight(temp.transform.position.x, temp.transform.position.z);

            // Enemies float from 20 above terrain up to 70% of the remaining height toward
            // water_bottom; with water_bottom at 930.11 that is 850.11..920.11. Other objects sit
            // at TerrY.
            if (obj.tag == "enemy_par") {
               inty = Random.Range(TerrY+20, TerrY+20+(GameObject.Find("water_bottom").transform.position.y - TerrY)*0.7f);
            }
            else {
               inty = TerrY;
            }

            temp.transform.position = new Vector3(temp.transform.position.x, inty, temp.transform.position.z);

            // Copies higher than 10 below water_bottom or below terrain are destroyed; Unity
            // defers Destroy to the end of the frame, so the renaming and retagging below still
            // run.
            if (temp.transform.position.y > GameObject.Find("water_bottom").transform.position.y - 10 || temp.transform.position.y < TerrY) {
               Destroy (temp); 
            }
            // The name is the template name plus truncated x and z, so it differs from every
            // template name and the cleanup in Update treats the object as a copy.
            temp.name = obj.name + (int)temp.transform.position.x + "" + (int)temp.transform.position.z;
            
            // Instantiate copies the template's tag, so the copy is retagged and is not later used
            // as a template or picked by the template re-pick.
            if (temp.tag == "dec_par") {
               temp.tag = "decor";
            }
            if (temp.tag == "enemy_par") {
               temp.tag = "Enemy";
            }
         t++;
         } 
      }
   }
   t = 0;
}
   /// <summary>
   /// Casts a ray straight down from this object. A plane1 collider other than Plane or ground2
   /// takes the name "Plane", the old Plane takes its name, and Set(1) lays the neighbours around
   /// it. The temporary name keeps two objects from being called "Plane" at once during the swap.
   /// </summary>
   void GetPlane()
   {
      float x = transform.position.x;
      float z = transform.position.z;
      float y = transform.position.y;
      Ray ray = new Ray(new Vector3(x, y, z), Vector3.down);
      RaycastHit hit;
      if (Physics.Raycast(ray, out hit))
        {
            if(hit.collider.tag == "plane1")
            {
               if("Plane" != hit.collider.transform.name && hit.collider.transform.name != "ground2") {
                  GameObject.Find("Plane").transform.name = "Plane_TEMP";
                  curr_plane = hit.collider.transform.name;
                  GameObject.Find(hit.collider.transform.name).transform.name = "Plane";
                  GameObject.Find("Plane_TEMP").transform.name = curr_plane;   
                  curr_plane = "Plane";
                  // ground2 is moved to the same fixed point on every swap.
                  GameObject.Find("ground2").transform.position = new Vector3(0, 830.1f, 0);
                  Set(1); 
            }
            }
        }
   }

/// <summary>
/// Ignores its arguments: every placement uses 830.11 as ground height.
/// </summary>
void GetHeight(float x, float z) {
               TerrY = 830.11f;
}

/// <summary>
/// Like StandObject but with z in the outer loop, offsets turned by dx first, full float
/// coordinates in names, and nothing placed unless the z range is wider than dxx.
/// </summary>
void StandObject2(int numline, GameObject obj, float minscale, float maxscale, float dxx)
{
   int t = 0; Quaternion rot  = Quaternion.identity; GameObject temp; float size;
   float n = (2*x11 / dxx) * (2*x11 / dxx); // количество объектов на зоне* коэффициент разреженности k
   if (startset == true) { 
      numline = numline / progr; 
      n = - progr + n / progr;
   }
   // Цикл по всем возможным точкам размещения объекта
      if (z2 - z1 > dxx) {
         for(float gridposZ = z1; gridposZ < z2; gridposZ += dxx)
         {
            for (float gridposX = x1; gridposX < x2; gridposX += dxx)
            {
               if ((t < numline) && (Random.Range(0, n)<(numline+1))) {

                  rot.eulerAngles = new Vector3(obj.transform.eulerAngles.x, Random.Range(0,360), obj.transform.eulerAngles.z);

                  // With dx == 0 no offset is turned; otherwise x always is, and z only when dz is
                  // nonzero.
                  if (dx == 0) {
                     temp = Instantiate(obj, new Vector3(gridposX+Random.Range(0.1f*dxx, 0.9f*dxx), inty, gridposZ + Random.Range(0.1f*dxx, 0.9f*dxx)), rot) as GameObject;
                  }
                  else {
                     if (dz != 0) {
                        temp = Instantiate(obj, new Vector3(gridposX + Random.Range(0.1f*dxx, 0.9f*dxx)*Mathf.Abs (dx)/dx, inty, gridposZ + Random.Range(0.1f*dxx, 0.9f*dxx)*Mathf.Abs (dz)/dz), rot) as GameObject;
                     }
                     else {
                        temp = Instantiate(obj, new Vector3(gridposX + Random.Range(0.1f*dxx, 0.9f*dxx)*Mathf.Abs (dx)/dx, inty, gridposZ + Random.Range(0.1f*dxx, 0.9f*dxx)), rot) as GameObject;
                     }
                  }
         
                  size = Random.Range(minscale, maxscale); 
                  temp.transform.localScale = temp.transform.localScale * size;


                  GetHeight(temp.transform.position.x, temp.transform.position.z);
                  if (obj.tag == "enemy_par") {
                     inty = Random.Range(TerrY+20, TerrY+20+(GameObject.Find("water_bottom").transform.position.y - TerrY)*0.7f);
                  }
                  else {
                     inty = TerrY;
                  }

                  temp.transform.position = new Vector3(temp.transform.position.x, inty, temp.transform.position.z);

                  if (temp.transform.position.y > GameObject.Find("water_bottom").transform.position.y - 10 || temp.transform.position.y < TerrY) {
                     Destroy (temp); 
                  }
                  temp.name = obj.name + temp.transform.position.x + "" + temp.transform.position.z;

                  if (temp.tag == "dec_par") {
                     temp.tag = "decor";
                  }
                  if (temp.tag == "enemy_par") {
                     temp.tag = "Enemy";
                  }
               t++;     
               }   
            }
         }
      }
   t = 0;
}

/// <summary>
/// Subtracts the offset from every object with the given tag; if none exist, nothing happens.
/// </summary>
void Normalize(string obj_name, float dx, float dz)
{
   Monster = GameObject.FindGameObjectsWithTag(obj_name);   
   for (int i = 0; i < Monster.Length; i++) {
      Monster[i].transform.position -= new Vector3(dx, 0, dz);
   }  
}

/// <summary>
/// num 2 selects StandObject2 and any other value selects StandObject, with 20-unit cells; each
/// template is placed separately, so the total grows with the number of templates.
/// </summary>
void InitiateObj(int num) {

   GameObject[] enemy_star = GameObject.FindGameObjectsWithTag("enemy_par");  
     
      for (int i = 0; i < enemy_star.Length; i++) 
      {   
      if (num == 2) {
         // With num 2, enemy templates are placed only while startset is true.
         if (startset == true) {
            StandObject2(k, enemy_star[i], 0.8f, 1.5f, 20);
         }      
      }
      else {
         StandObject(k, enemy_star[i], 0.8f, 1.5f, 20);
      }
   }

   // Высота размещения объекта
   inty = 0;

   // inty was reset to 0 above, so decor copies are created at y 0 before being moved to TerrY.
   GameObject[] decor = GameObject.FindGameObjectsWithTag("dec_par");
         
   for (int i = 0; i < decor.Length; i++) 
   {
      if (num == 2) {
         // Decor copies are scaled 1..2 through StandObject2 but 1..1.2 through StandObject.
         StandObject2(s, decor[i], 1, 2, 20);
      }
      else {
         StandObject(s, decor[i], 1, 1.2f, 20);
      }
   }
}

}
