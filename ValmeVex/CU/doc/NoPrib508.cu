<?xml version="1.0" encoding="utf-8"?>
<!-- The layout of the form NoPrib508 (CU/doc/<filename>.cu, as the form designer EditorPanel2018 saves it and
     PanelNabivalka.runFull / FormProcGeneric.init read it): its title page with the fields generic_nbo looks up. -->
<form2018 xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" resultFullClass="WpfFormsRes.forms.fns.prib.NoPrib508" lastPage="0">
   <refs>
      <ref name="pr_podp">
         <item>1 - налогоплательщик</item>
         <item>2 - представитель налогоплательщика</item>
      </ref>
   </refs>
   <java />
   <restricts />
   <hints />
   <tabs>
      <tab text="Титульный лист">
         <GridSplittered2 Id="титул">
           <cols><col w="*" /></cols>
           <rows><row h="Auto" /></rows>
           <elems>
             <Border c="0" r="0" z="0">
               <StackPanel>
                 <TextBlockFake Id="a131" text="Налоговая декларация по налогу на прибыль организаций" />
                 <TextBlockFake text="Дата документа" />
                 <DateTimeFake Id="ДатаДок1" TagName="ДатаДок" AC="True" />
                 <GridSplittered2 Id="атрибы дока" TagName="Документ">
                   <cols><col w="*" /></cols>
                   <rows><row h="Auto" /></rows>
                   <elems>
                     <Border c="0" r="0" z="0">
                       <WrapPanel>
                         <TextBlockFake text="Номер корректировки" />
                         <TextBoxFake Id="НомКорр" TagName="НомКорр" />
                         <TextBlockFake text="Налоговый период (код)" />
                         <RefBoxFake Id="Период" TagName="Период" Required="True" />
                         <TextBlockFake text="Отчетный год" />
                         <TextBoxFake Id="ОтчетГод" TagName="ОтчетГод" AC="True" Required="True" />
                         <TextBlockFake text="Представляется в налоговый орган (код)" />
                         <TextBoxFake Id="КодНО" TagName="КодНО" AC="True" Required="True" />
                         <TextBlockFake text="по месту нахождения (учета) (код)" />
                         <RefBoxFake Id="ПоМесту" TagName="ПоМесту" Required="True" />
                       </WrapPanel>
                     </Border>
                   </elems>
                   <checkers />
                 </GridSplittered2>
                 <TextBlockFake text="Номер контактного телефона" />
                 <TextBoxFake Id="Тлф" TagName="Тлф" AC="True" />
                 <GridSplittered2 Id="НПЮЛ" TagName="НПЮЛ">
                   <cols><col w="*" /></cols>
                   <rows><row h="Auto" /></rows>
                   <elems>
                     <Border c="0" r="0" z="0">
                       <WrapPanel>
                         <TextBlockFake text="Наименование организации" />
                         <TextBoxFake Id="НаимОрг" TagName="НаимОрг" Required="True" />
                         <TextBlockFake text="ИНН" />
                         <TextBoxFake Id="инн_id" TagName="ИННЮЛ" Required="True" />
                         <TextBlockFake text="КПП" />
                         <RefBoxFake Id="кпп_id" TagName="КПП" Required="True" />
                       </WrapPanel>
                     </Border>
                   </elems>
                   <checkers />
                 </GridSplittered2>
                 <GridSplittered2 Id="НПФЛ" TagName="НПФЛ">
                   <cols><col w="*" /></cols>
                   <rows><row h="Auto" /></rows>
                   <elems>
                     <Border c="0" r="0" z="0">
                       <WrapPanel>
                         <TextBlockFake text="ИНН" />
                         <TextBoxFake Id="инн_id" TagName="ИННФЛ" Required="True" />
                         <GridSplittered2 Id="ФИО_НП" TagName="ФИО">
                           <cols><col w="*" /></cols>
                           <rows><row h="Auto" /></rows>
                           <elems>
                             <Border c="0" r="0" z="0">
                               <WrapPanel>
                                 <TextBlockFake text="Фамилия" />
                                 <TextBoxFake Id="Фамилия2" TagName="Фамилия" Required="True" />
                                 <TextBlockFake text="Имя" />
                                 <TextBoxFake Id="Имя2" TagName="Имя" Required="True" />
                                 <TextBlockFake text="Отчество" />
                                 <TextBoxFake Id="Отчество2" TagName="Отчество" />
                               </WrapPanel>
                             </Border>
                           </elems>
                           <checkers />
                         </GridSplittered2>
                       </WrapPanel>
                     </Border>
                   </elems>
                   <checkers />
                 </GridSplittered2>
                 <GridSplittered2 Id="Подписант" TagName="Подписант">
                   <cols><col w="*" /></cols>
                   <rows><row h="Auto" /></rows>
                   <elems>
                     <Border c="0" r="0" z="0">
                       <WrapPanel>
                         <TextBlockFake text="Достоверность и полноту сведений подтверждает (код)" />
                         <RefBoxFake Id="ПрПодп" TagName="ПрПодп" RefText="pr_podp" Required="True" />
                         <GridSplittered2 Id="ФИО" TagName="ФИО">
                           <cols><col w="*" /></cols>
                           <rows><row h="Auto" /></rows>
                           <elems>
                             <Border c="0" r="0" z="0">
                               <WrapPanel>
                                 <TextBlockFake text="Фамилия" />
                                 <RefBoxFake Id="Фамилия" TagName="Фамилия" />
                                 <TextBlockFake text="Имя" />
                                 <RefBoxFake Id="Имя" TagName="Имя" />
                                 <TextBlockFake text="Отчество" />
                                 <RefBoxFake Id="Отчество" TagName="Отчество" />
                               </WrapPanel>
                             </Border>
                           </elems>
                           <checkers />
                         </GridSplittered2>
                         <GridSplittered2 Id="СвПред" TagName="СвПред">
                           <cols><col w="*" /></cols>
                           <rows><row h="Auto" /></rows>
                           <elems>
                             <Border c="0" r="0" z="0">
                               <WrapPanel>
                                 <TextBlockFake text="Наименование документа, подтверждающего полномочия представителя" />
                                 <TextBoxFake Id="НаимДок" TagName="НаимДок" />
                                 <TextBlockFake text="Наименование организации - представителя" />
                                 <TextBoxFake Id="НаимОргПодпис" TagName="НаимОрг" />
                               </WrapPanel>
                             </Border>
                           </elems>
                           <checkers />
                         </GridSplittered2>
                       </WrapPanel>
                     </Border>
                   </elems>
                   <checkers />
                 </GridSplittered2>
               </StackPanel>
             </Border>
           </elems>
           <checkers />
         </GridSplittered2>
      </tab>
   </tabs>
</form2018>
